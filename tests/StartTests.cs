/*
 * Checks the state right after App has passed the splash: timer1 at 1000 ms, checkLoading set, the
 * header's first iStart message, and a form that still paints. It also checks that a new
 * settings.db holds exactly one Settings row with the default values.
 */
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Stop_Automatic_Windows_Update.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashAnswerHidesSplashAndStartsTheApp()
        {
            using (var app = new App())
            {
                Timer timer1 = app.Field<Timer>("timer1");
                Assert.Equal(1000, timer1.Interval);
                Ui.Until(() => app.Field<bool>("checkLoading"), "checkLoading after StartAPP");
                Ui.Until(() => app.View("webViewHeader").PostedMessages.Any(m => m.StartsWith("{\"iHeader\": \"iStart\", ")), "the header's first message");
                bool painted = false;
                // Refresh paints synchronously on the UI thread, so painted is already set when
                // Run returns.
                Ui.Run(() => { app.Form.Paint += (s, e) => painted = true; app.Form.Refresh(); });
                Assert.True(painted);
            }
        }

        [Fact]
        public void NewDatabaseHoldsTheDefaultRow()
        {
            using (var app = new App())
            using (var connection = new SQLiteConnection("Data Source=settings.db;Version=3;"))
            {
                connection.Open();
                // SQLite allows plain columns beside COUNT(*) and takes them from a row of the
                // table. The count of 1 confirms that there is just one row, so the values checked
                // are that row's.
                var command = new SQLiteCommand("SELECT maxrowsstatuslog, checkupdaterunningeveryseconds, startwhenopen, autostopupdate, autodisableupdate, scanstatusdivstyle, animatedscanpic, apptheme, securitymode, COUNT(*) FROM Settings;", connection);
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(150, reader.GetInt32(0));
                    Assert.Equal(1000, reader.GetInt32(1));
                    Assert.False(reader.GetBoolean(2));
                    Assert.True(reader.GetBoolean(3));
                    Assert.False(reader.GetBoolean(4));
                    Assert.Equal("checkrunninglower", reader.GetString(5));
                    Assert.Equal("animfiles", reader.GetString(6));
                    Assert.Equal("lite", reader.GetString(7));
                    Assert.False(reader.GetBoolean(8));
                    Assert.Equal(1, reader.GetInt32(9));
                }
            }
        }
    }
}
