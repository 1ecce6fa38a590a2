global using EllaNex.Dialogs;
