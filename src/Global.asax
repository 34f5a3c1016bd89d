<%@ Application Codebehind="Global.asax.cs" Inherits="WebDashboard.MvcApplication" Language="C#" %>
