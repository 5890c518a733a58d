<%@ WebService Language="C#" Class="FNBService" %>
