<%@ Page Language="C#" Inherits="SSOLogoutRequest" %>
