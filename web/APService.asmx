<%@ WebService Language="C#" Class="APService" %>
