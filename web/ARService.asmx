<%@ WebService Language="C#" Class="ARService" %>
