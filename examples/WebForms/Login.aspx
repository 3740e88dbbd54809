<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Sign in</title></head>
<body>
  <%-- ASP.NET's own controls over the membership provider of web.config (013's EcoMembershipProvider) --%>
  <form id="form1" runat="server">
    <p>Signed in as: <asp:LoginName ID="who" runat="server" /></p>
    <asp:Login ID="login" runat="server" DestinationPageUrl="~/Login.aspx" />
    <asp:CreateUserWizard ID="newUser" runat="server" ContinueDestinationPageUrl="~/Login.aspx" />
  </form>
</body>
</html>
