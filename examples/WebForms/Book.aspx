<%@ Page Language="C#" Inherits="WebFormsDemo.BookAutoForm" %>
<!DOCTYPE html>
<html>
<head><title>Auto form</title></head>
<body>
  <form id="form1" runat="server">
    <asp:PlaceHolder ID="content" runat="server" />
  </form>
</body>
</html>
