/*
 * Entry point: runs the main tweaker form on a single-threaded apartment message loop until it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace Tweaks
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new RT_Registry_Tweaker());
		}
	}
}
