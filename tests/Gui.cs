using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>Drives forms as a user would: find a control by name, type, click, answer dialogs.</summary>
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

	/// <summary>
	/// Runs action; each modal dialog it opens is handed to answer once, which must close it.
	/// Returns the dialogs' titles.
	/// </summary>
	public static List<string> Answering(Action action, Action<Form> answer)
	{
		List<string> seen = new List<string>();
		List<Form> answered = new List<Form>();
		Timer timer = new Timer();
		timer.Interval = 50;
		timer.Tick += (s, e) =>
		{
			foreach (Form f in new List<Form>(OpenForms()))
			{
				if (f.Modal && f.Visible && !answered.Contains(f))
				{
					answered.Add(f);
					seen.Add(f.Text);
					answer(f);
				}
			}
		};
		timer.Start();
		try
		{
			action();
		}
		finally
		{
			timer.Stop();
			timer.Dispose();
		}
		return seen;
	}

	private static IEnumerable<Form> OpenForms()
	{
		foreach (Form f in Application.OpenForms) yield return f;
	}
}
