<%@ Page Language="C#" Inherits="t__quarimex_tra_lent_ent" %>
