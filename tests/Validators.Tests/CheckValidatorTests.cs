/*
 * Tests a checkbox-style validator both on the server and in its embedded client script. The
 * server tests put a control and the validator on a new Page. They check IsValid for each pairing
 * of checked state and WarnIf, and check that bad ControlToValidate values throw HttpException.
 * The client test pipes the embedded script and a fake DOM into node, then compares the printed
 * output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AT.Web.UI.Validators;
using Xunit;

public class CheckValidatorTests
{
    /// <summary>
    /// Both controls share one page so the validator can find its target by the fixed ID "c".
    /// </summary>
    static CheckValidator OnPage(Control control, string controlToValidate, bool warnIf)
    {
        var page = new Page();
        control.ID = "c";
        var validator = new CheckValidator { ControlToValidate = controlToValidate, WarnIf = warnIf };
        page.Controls.Add(control);
        page.Controls.Add(validator);
        return validator;
    }

    [Theory]
    [InlineData(typeof(CheckBox))]
    [InlineData(typeof(RadioButton))]
    [InlineData(typeof(HtmlInputCheckBox))]
    [InlineData(typeof(HtmlInputRadioButton))]
    public void ValidWhenCheckedStateDiffersFromWarnIf(Type kind)
    {
        foreach (var isChecked in new[] { false, true })
            foreach (var warnIf in new[] { false, true })
            {
                var control = (Control)Activator.CreateInstance(kind);
                kind.GetProperty("Checked").SetValue(control, isChecked);
                var validator = OnPage(control, "c", warnIf);
                validator.Validate();
                // Valid exactly when the checked state differs from WarnIf. For example, checked
                // true with WarnIf false is valid, and both true is invalid.
                Assert.Equal(isChecked != warnIf, validator.IsValid);
            }
    }

    [Theory]
    [InlineData(" ", "cannot be blank")]
    [InlineData("missing", "Could not locate control with ID missing")]
    [InlineData("c", "ControlToValidate can only be")]
    public void BadControlToValidateThrows(string controlToValidate, string message)
    {
        // " " and "missing" fail on lookup. "c" is found, but a TextBox is not one of the allowed
        // kinds.
        var e = Assert.Throws<HttpException>(() => OnPage(new TextBox(), controlToValidate, false).Validate());
        Assert.Contains(message, e.Message);
    }

    [Fact]
    public void ClientScriptFollowsTheRuleAndShowsTheMessage()
    {
        const string name = "AT.Web.UI.Validators.JavaScript.js";
        var assembly = typeof(CheckValidator).Assembly;
        Assert.Contains(assembly.GetCustomAttributes<WebResourceAttribute>(), a => a.WebResource == name);
        var node = Process.Start(new ProcessStartInfo("node")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
        // The hooks are declared but left undefined, so the first run checks that the script still
        // returns results without them.
        node.StandardInput.Write(new StreamReader(assembly.GetManifestResourceStream(name)).ReadToEnd() + @"
var box = {}, out = [], ValidatorFailed, ValidatorSucceeded;
var document = { getElementById: function (id) { return id == 'c' ? box : null; } };
function run() {
    [false, true].forEach(function (c) { ['0', '1'].forEach(function (w) {
        box.checked = c;
        out.push(CheckValidatorEvaluateIsValid({ controltovalidate: 'c', warnif: w }));
    }); });
}
run();
ValidatorFailed = function () { out.push('shown'); };
ValidatorSucceeded = function () { out.push('hidden'); };
run();
console.log(out.join());");
        node.StandardInput.Close();
        // The first four values are the bare results. In the second run, each result is preceded
        // by the hook the script called: "shown" before false and "hidden" before true.
        Assert.Equal("false,true,true,false,shown,false,hidden,true,hidden,true,shown,false", node.StandardOutput.ReadToEnd().Trim());
    }
}
