<%@ Application Inherits="WebFormsDemo.Global" %>
