<%@ Application Inherits="Dramevan.Web.MvcApplication" Language="C#" %>
