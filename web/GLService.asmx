<%@ WebService Language="C#" Class="GLService" %>
