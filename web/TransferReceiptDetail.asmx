<%@ WebService Language="C#" Class="TransferReceiptDetail" %>
