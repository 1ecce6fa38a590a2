// SCore.Callback is a namespace; these let files that only import SCore write Callback.X.
global using Callback = SCore.Callback;
global using EllaNex.Dialogs;
