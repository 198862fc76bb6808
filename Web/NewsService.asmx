<%@ WebService Language="C#" Class="NewsService" %>
