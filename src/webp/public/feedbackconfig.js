// Where the feedback forms (feedbackreport.html, feedbacksuggest.html) send a report:
// the Telegram Bot API, POST {apiBase}/bot{botToken}/sendMessage with {chat_id, text}.
// Fill in your own bot's token and the chat id that should receive the reports.
// While botToken or chatId is empty, sending fails and the program shows its error box.
var feedbackConfig = {
    botToken: '',
    chatId: '',
    apiBase: 'https://api.telegram.org'
};
