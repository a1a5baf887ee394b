using System;
using System.Windows.Forms;

/// <summary>Drives forms as a user would: find a control by name, type, click.</summary>
public static class Gui
{
	public static T Find<T>(Control parent, string name) where T : Control
	{
		return (T)parent.Controls.Find(name, true)[0];
	}

	public static void Click(Control parent, string name)
	{
		Find<Button>(parent, name).PerformClick();
	}

	public static void Type(Control parent, string name, string text)
	{
		Find<Control>(parent, name).Text = text;
	}

	/// <summary>Shows the control in a form, so that its buttons can be clicked.</summary>
	public static Form Host(Control control)
	{
		Form host = new Form();
		host.Controls.Add(control);
		host.Show();
		Application.DoEvents();
		return host;
	}
}
