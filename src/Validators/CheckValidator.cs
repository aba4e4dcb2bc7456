/*
 * Validates a checkbox or radio button by its checked state, both on the server and, for uplevel
 * browsers, in client script. Before validating, ControlPropertiesValid confirms that the target
 * exists and is one of four supported control types. EvaluateIsValid then compares the target's
 * Checked value with WarnIf. OnPreRender registers the embedded script resource, and
 * AddAttributesToRender emits expando attributes that tell the client validation framework which
 * function to call and the WarnIf value.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.UI.HtmlControls;

[assembly: WebResource("AT.Web.UI.Validators.JavaScript.js", "text/javascript")]

namespace AT.Web.UI.Validators
{
    [ToolboxData("<{0}:CheckValidator runat=server></{0}:CheckValidator>")]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class CheckValidator : BaseValidator
    {
        [Description("Triggers the validator based on checked (true) or unchecked (false) state"),
        Browsable(true),
        Category("Behavior"),
        Themeable(false),
        DefaultValue(false)]
        public Boolean WarnIf
        {
            get
            {
                // An unset view state key yields null, so the property reads as false, which
                // matches its DefaultValue.
                return (Boolean)(ViewState["WarnIf"] ?? false);
            }
            set 
            {
                ViewState["WarnIf"] = value;
            }
        }

        protected override bool EvaluateIsValid()
        {
            // XOR makes the validator valid only when the checked state differs from WarnIf. With
            // WarnIf false, an unchecked box gives false ^ false = false, so it is invalid. With
            // WarnIf true, a checked box gives true ^ true = false, so it is also invalid.
            return GetControlState() ^ WarnIf;
        }

        protected override bool ControlPropertiesValid()
        {
            if (this.ControlToValidate.Trim().Length == 0)
            {
                throw new HttpException(String.Format("The ControlToValidate property of {0} cannot be blank.", this.ID));
            }
            // The lookup runs through this validator's naming container, the same way
            // GetControlState finds the control later.
            Control c = this.FindControl(this.ControlToValidate);
            if (c == null)
            {
                throw new HttpException(String.Format("Could not locate control with ID {0}", this.ControlToValidate));
            }
            // These are the same four types GetControlState can read, so a target that passes this
            // check never reaches that method's throw.
            if (!(c is CheckBox) && !(c is RadioButton) && !(c is HtmlInputCheckBox) && !(c is HtmlInputRadioButton))
            {
                throw new HttpException(@"ControlToValidate can only be 
                        System.Web.UI.WebControls.CheckBox, 
                        System.Web.UI.WebControls.RadioButton, 
                        System.Web.UI.HtmlControls.HtmlInputCheckBox, 
                        System.Web.UI.HtmlControls.HtmlInputRadioButton");
            }

            return true;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (this.RenderUplevel)
            {
                this.Page.ClientScript.RegisterClientScriptResource(
                    typeof(CheckValidator), 
                    "AT.Web.UI.Validators.JavaScript.js");
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);

            if (this.RenderUplevel)
            {
                // The ASP.NET client validation script calls the function named by
                // evaluationfunction. Here that function must come from the embedded resource
                // registered in OnPreRender.
                this.Page.ClientScript.RegisterExpandoAttribute(
                    ClientID,
                    "evaluationfunction",
                    "CheckValidatorEvaluateIsValid");
                // WarnIf is sent to the client as the string "1" or "0".
                this.Page.ClientScript.RegisterExpandoAttribute(
                    ClientID,
                    "warnif",
                    this.WarnIf ? "1" : "0");
            }
        }

        private bool GetControlState()
        {
            var ctrl = FindControl(ControlToValidate);
            if (ctrl is CheckBox) return ((CheckBox)ctrl).Checked;
            if (ctrl is RadioButton) return ((RadioButton)ctrl).Checked;
            if (ctrl is HtmlInputCheckBox) return ((HtmlInputCheckBox)ctrl).Checked;
            if (ctrl is HtmlInputRadioButton) return ((HtmlInputRadioButton)ctrl).Checked;
            throw new HttpException("Could not determine the state of the control");
        }
    }
}
