namespace Tweaks.My
{
	// The VB "My.Forms" the form's code calls: one instance of each dialog, made when first asked for.
	internal static class MyProject
	{
		internal static readonly MyForms Forms = new MyForms();

		internal sealed class MyForms
		{
			private Conformation _Conformation;
			private Restart _Restart;

			internal Conformation Conformation
			{
				get
				{
					if (_Conformation == null || _Conformation.IsDisposed)
						_Conformation = new Conformation();
					return _Conformation;
				}
			}

			internal Restart Restart
			{
				get
				{
					if (_Restart == null || _Restart.IsDisposed)
						_Restart = new Restart();
					return _Restart;
				}
			}
		}
	}
}
