<%@ Application Codebehind="Global.asax.cs" Inherits="CalraNor.MvcApplication" Language="C#" %>
