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

	/// <summary>Selects a row of a list editor and double-clicks it.</summary>
	public static void DoubleClick(ObroLin.BaseEditor editor, int row)
	{
		editor.listBoxMain.SelectedIndex = row;
		typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(editor.listBoxMain, new object[] { EventArgs.Empty });
	}

	/// <summary>Double-clicks a row; the edit dialog that opens is filled by fill, then Ok is pressed.</summary>
	public static void Edit(ObroLin.BaseEditor editor, int row, Action<Form> fill)
	{
		Answering(() => DoubleClick(editor, row), f => { fill(f); Click(f, "buttonOk"); });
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
		Exception failure = null;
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
					try
					{
						answer(f);
					}
					catch (Exception ex)
					{
						failure = failure ?? ex;
						f.Close();
					}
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
		if (failure != null) throw new Exception("answering a dialog failed", failure);
		return seen;
	}

	private static IEnumerable<Form> OpenForms()
	{
		foreach (Form f in Application.OpenForms) yield return f;
	}
}
