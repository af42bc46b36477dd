<%@ Page Language="C#" Inherits="t__quarimex_tra_txfliins" %>
