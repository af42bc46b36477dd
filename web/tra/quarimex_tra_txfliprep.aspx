<%@ Page Language="C#" Inherits="_quarimex_tra_txfliprep" %>
