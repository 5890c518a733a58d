<%@ WebService Language="C#" Class="UserSetup" %>
