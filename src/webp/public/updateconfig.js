// Where the update page (updateapp.html) looks for a newer version: versionUrl is the address of a
// small JSON file on the program's website, {"version":"1.2.0"}; installedVersion is the version
// these pages ship with. While versionUrl is empty, the page says that no update address is set.
var updateConfig = {
    installedVersion: '1.0.0',
    versionUrl: ''
};
