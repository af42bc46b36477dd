<%@ Page Language="C#" Inherits="t__quarimex_tra_xcmpmod2" %>
