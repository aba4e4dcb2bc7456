<%@ Page Language="C#" %>
<%@ Register TagPrefix="at" Namespace="AT.Web.UI.Validators" Assembly="AT.Web.UI.Validators" %>
<script runat="server">
    void Send_Click(object sender, EventArgs e)
    {
        Result.Text = Page.IsValid ? "The page is valid." : "The page is not valid.";
    }
</script>
<html>
<body>
    <form runat="server">
        <asp:CheckBox ID="Terms" runat="server" Text="I accept the terms" />
        <at:CheckValidator ID="TermsRequired" runat="server" ControlToValidate="Terms" ErrorMessage="Please accept the terms." />
        <asp:Button ID="Send" runat="server" Text="Send" OnClick="Send_Click" />
        <asp:Label ID="Result" runat="server" />
    </form>
</body>
</html>
