<%@ WebService Language="C#" Class="WebProlific" %>
