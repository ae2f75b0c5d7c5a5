/*
 * Renders a script block that runs a chained install of an updater in the browser, with localized
 * text filled in on the server. checkUpdater starts the chain. Each step closes the #bar Kendo
 * window, makes a synchronous GET to an api/BaseLineLocal endpoint, shows the next progress
 * message in #bar and schedules the following step with a two-second setTimeout. If the updater is
 * present it is opened; otherwise the .NET Framework installer is checked, downloaded and
 * installed if missing, then the updater is installed and opened. Any failure shows a Kendo dialog
 * and re-enables #btnInstallUpdater, which ends the chain.
 */
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Razor;

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Updater), @"mvc.1.0.view", @"/Views/Updater.cshtml")]
namespace AspNetCore
{
    /// <summary>
    /// Typed as RazorPage&lt;object&gt;, and the assembly attribute above maps it to
    /// /Views/Updater.cshtml so MVC can locate it by that path.
    /// </summary>
    public class Views_Updater : RazorPage<object>
    {
        /// <summary>
        /// Output is built by alternating WriteLiteral for fixed script text and Write for server
        /// values; each Write lands between quotes that the preceding literal opened, so the order
        /// of these calls must stay as is.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // This literal ends inside an open JavaScript string, so the culture name written next
            // becomes the value of lang.
            WriteLiteral(@"
<script type=""text/javascript"">

var lang = """);
            // Culture of the rendering thread: for example "es-ES" makes lang.includes("es") true
            // and the dialog button read "Aceptar", while "en-US" gives "Ok".
            Write(CultureInfo.CurrentCulture.Name);
            WriteLiteral(@""";
var okOption = lang.includes(""es"") ? ""Aceptar"" : ""Ok"";

installUpdaterProgress = function (message) {
    var bar = $(""#bar"").data(""kendoWindow"");
    bar.content(""<div class='col-md-11'><div class='form-group'><em>"" + message + ""</em></div></div>"")
    bar.center().open();
}

showMessage = function (message) {

    var dialog = $(""#dialog"");

    if (dialog) {

        dialog.kendoDialog({
            width: ""400px"",
            title: """",
            closable: false,
            modal: true,
            content: ""<p><center><strong>"" + message + ""</strong></center><p>"",
            actions: [
                { text: okOption, maxwidth: ""100px"" }
            ]
        });

        dialog.data(""kendoDialog"").open();

    }

};

enableUpdaterButtons = function (enable) {
    $(""#btnInstallUpdater"").prop(""disabled"", !enable);
}

checkUpdater = function () {

    $(""#bar"").data(""kendoWindow"").close();

    $.ajax({
        url: ""../api/BaseLineLocal/CheckUpdaterIsInstalled"",
        type: ""GET"",
        contentType: ""application/json"",
        async: false,
        success: function (result) {
            if (result === false) {
                installUpdaterProgress(""");
            // Reached only when the endpoint returns boolean false, because === rejects values
            // such as the string "false"; any other successful value takes the else branch and
            // opens the updater.
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgCheckNetFrameworkUpdater);
            WriteLiteral(@""");
                setTimeout(checkNetFrameworkInstaller, 2 * 1000);
            }
            else {
                installUpdaterProgress(""");
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgUdaterIsAlreadyInstalled);
            WriteLiteral(@""");
                setTimeout(openUpdater, 2 * 1000);
            }
        },
        error: function (request, status, error) {
            showMessage(""");
            // Transport or server errors end the chain here, and the install button is re-enabled
            // so the user can retry.
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgCheckUpdaterError);
            WriteLiteral(@""");
            enableUpdaterButtons(true);
        }
    });

}

checkNetFrameworkInstaller = function () {

    $(""#bar"").data(""kendoWindow"").close();

    $.ajax({
        url: ""../api/BaseLineLocal/CheckNetFrameworkInstallerForUpdater"",
        type: ""GET"",
        contentType: ""application/json"",
        async: false,
        success: function (result) {
            if (result === false) {
                installUpdaterProgress(""");
            // The .NET Framework installer was not found, so it is downloaded next; otherwise the
            // chain skips straight to installUpdater.
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgDownloadingNetFrameworkUpdater);
            WriteLiteral(@""");
                setTimeout(downloadNetFrameworkInstaller, 2 * 1000);
            }
            else {
                installUpdaterProgress(""");
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgInstallingUpdater);
            WriteLiteral(@""");
                setTimeout(installUpdater, 2 * 1000);
            }
        },
        error: function (request, status, error) {
            showMessage(""");
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgCheckNetFrameworkUpdaterError);
            WriteLiteral(@""");
            enableUpdaterButtons(true);
        }
    });

}

downloadNetFrameworkInstaller = function () {

    $(""#bar"").data(""kendoWindow"").close();

    $.ajax({
        url: ""../api/BaseLineLocal/DownloadNetFrameworkForUpdater"",
        type: ""GET"",
        contentType: ""application/json"",
        async: false,
        success: function (result) {
            installUpdaterProgress(""");
            // The download result is not inspected; any successful response moves on to
            // installNetFramework.
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgInstallingNetFrameworkUpdater);
            WriteLiteral(@""");
            setTimeout(installNetFramework, 2 * 1000);
        },
        error: function (request, status, error) {
            showMessage(""");
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgDownloadingNetFrameworkUpdaterError);
            WriteLiteral(@""");
            enableUpdaterButtons(true);
        }
    });

}

installNetFramework = function () {

    $(""#bar"").data(""kendoWindow"").close();

    $.ajax({
        url: ""../api/BaseLineLocal/InstallNetFrameworkForUpdater"",
        type: ""GET"",
        contentType: ""application/json"",
        async: false,
        success: function (result) {
            installUpdaterProgress(""");
            // The install result is likewise ignored, and the chain proceeds to installUpdater.
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgNetFrameworkInstalled);
            WriteLiteral(@""");
            setTimeout(installUpdater, 2 * 1000);
        },
        error: function (request, status, error) {
            showMessage(""");
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgInstallingNetFrameworkUpdaterError);
            WriteLiteral(@""");
            enableUpdaterButtons(true);
        }
    });

}

installUpdater = function () {

    $(""#bar"").data(""kendoWindow"").close();

    $.ajax({
        url: ""../api/BaseLineLocal/InstallUpdater"",
        type: ""GET"",
        contentType: ""application/json"",
        async: false,
        success: function (result) {
            if (result === true) {
                installUpdaterProgress(""");
            // Only boolean true counts as installed; any other value falls to the else branch,
            // which shows the same message as a request error.
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgUpdaterInstalled);
            WriteLiteral(@""");
                setTimeout(openUpdater, 2 * 1000);
            }
            else {
                showMessage(""");
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgInstallingUpdaterError);
            WriteLiteral(@""");
                enableUpdaterButtons(true);
            }
        },
        error: function (request, status, error) {
            showMessage(""");
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgInstallingUpdaterError);
            WriteLiteral(@""");
            enableUpdaterButtons(true);
        }
    });
}

openUpdater = function () {

    $(""#bar"").data(""kendoWindow"").close();

    $.ajax({
        url: ""../api/BaseLineLocal/OpenUpdater"",
        type: ""GET"",
        contentType: ""application/json"",
        async: false,
        success: function (result) {
            if (result === true) {
            }
            else {
                showMessage(""");
            // A non-true result shows this error, yet the button is re-enabled on both success
            // branches, since opening the updater is the last step.
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgOpeningUpdaterError);
            WriteLiteral(@""");
            }
            enableUpdaterButtons(true);
        },
        error: function (request, status, error) {
            showMessage(""");
            Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgOpeningUpdaterError);
            WriteLiteral(@""");
            enableUpdaterButtons(true);
        }
    });

}

</script>");
        }
    }
}
