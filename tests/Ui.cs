// Drives the program's real forms: a thread answers each modal form in turn while the job runs.
// Windows are closed with Close(), as by their close box: their Close button disposes the form, and
// under Mono the modal loop of a disposed form at times never returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SplitIt.Tests
{
	public class Step
	{
		public Func<Form, bool> Matches;
		public Action<Form> Act;
		public string Name;
	}

	public static class Ui
	{
		// Runs start, which opens a modal form and returns once it closes. Meanwhile a thread looks
		// at the newest visible form every 50 ms and, when it is the form that the first step left
		// waits for, has the form run that step on its own thread.
		public static void Run(Action start, params Step[] steps)
		{
			Queue<Step> queue = new Queue<Step>(steps);
			DateTime deadline = DateTime.Now.AddSeconds(60);
			int iPending = 0;
			bool bDone = false;
			Thread driver = new Thread(() =>
			{
				while (!Volatile.Read(ref bDone))
				{
					Thread.Sleep(50);
					if (Volatile.Read(ref iPending) != 0)
						continue;
					try
					{
						Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
						if (top != null && DateTime.Now > deadline)
						{
							top.BeginInvoke((MethodInvoker)delegate
							{
								foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Reverse().ToList())
									f.Close();
							});
							return;
						}
						if (top == null || queue.Count == 0 || !queue.Peek().Matches(top))
							continue;
						// The step may open a modal form and wait in it, so it is only posted.
						Step step = queue.Peek();
						Volatile.Write(ref iPending, 1);
						top.BeginInvoke((MethodInvoker)delegate { Volatile.Write(ref iPending, 0); step.Act(top); });
						queue.Dequeue();
					}
					catch (InvalidOperationException)
					{
						// The open forms changed while they were read, or the form has no handle
						// yet: look again.
						Volatile.Write(ref iPending, 0);
					}
				}
			});
			driver.IsBackground = true;
			driver.Start();
			try
			{
				start();
			}
			finally
			{
				Volatile.Write(ref bDone, true);
				driver.Join();
			}
			Assert.True(queue.Count == 0, "Not reached: " + string.Join(", ", queue.Select(s => s.Name)));
		}

		public static Step On<T>(Action<T> act) where T : Form
		{
			return new Step { Name = typeof(T).Name, Matches = f => f is T, Act = f => act((T)f) };
		}

		// Answers a MessageBox with its AcceptButton (OK) or its CancelButton, and hands on its text.
		public static Step Message(bool accept, Action<string> seen = null)
		{
			return new Step
			{
				Name = "MessageBox",
				Matches = f => f.GetType().Name == "MessageBoxForm",
				Act = f =>
				{
					if (seen != null)
						seen((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
					Press(f, accept);
				}
			};
		}

		public static void Press(Form f, bool accept)
		{
			(accept ? f.AcceptButton : f.CancelButton).PerformClick();
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		public static void Click(Control parent, string name)
		{
			Find<Button>(parent, name).PerformClick();
		}

		public static void SetText(Control parent, string name, string text)
		{
			Find<Control>(parent, name).Text = text;
		}
	}

	// Each test gets its own folder and starts with the program's registry key empty; the key's
	// values are put back afterwards.
	public abstract class UiTest : IDisposable
	{
		protected const string cRegistryPath = SplitUtil.frmSplitIt.cRegistryPath;
		protected readonly string sDir;
		private readonly Dictionary<string, object> savedValues;

		protected UiTest()
		{
			sDir = Path.Combine(Path.GetTempPath(), "splitit-" + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(sDir);
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(cRegistryPath))
				if (key != null)
					savedValues = key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
			Registry.CurrentUser.DeleteSubKeyTree(cRegistryPath, false);
		}

		public void Dispose()
		{
			Registry.CurrentUser.DeleteSubKeyTree(cRegistryPath, false);
			if (savedValues != null)
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(cRegistryPath))
					foreach (KeyValuePair<string, object> value in savedValues)
						key.SetValue(value.Key, value.Value);
			Directory.Delete(sDir, true);
		}

		// Enters sDir + name, the target directory (null keeps sDir) and the split size in MB
		// (null keeps the size the Disassembler suggests) and presses Go!.
		protected Step GoSplit(string name, string sSplitSize, string sTargetDirectory = null)
		{
			return Ui.On<disassembler.frmMainSplit>(f =>
			{
				Ui.SetText(f, "txtFileNameToSplit", sDir + name);
				if (sTargetDirectory != null)
					Ui.SetText(f, "txtTargetDirectory", sTargetDirectory);
				if (sSplitSize != null)
					Ui.SetText(f, "txtDesiredFileSize", sSplitSize);
				Ui.Click(f, "btnGo");
			});
		}

		// Splits sDir + name from a new Disassembler window that the launcher opens and returns
		// the piece names that the confirmation shows.
		protected string Split(string name, string sSplitSize, string sTargetDirectory = null)
		{
			string sConfirmed = null;
			List<Step> steps = new List<Step>();
			steps.Add(GoSplit(name, sSplitSize, sTargetDirectory));
			steps.Add(Ui.On<ConfirmSplitForm.frmConfirmSplit>(f =>
			{
				sConfirmed = Ui.Find<TextBox>(f, "txtSplitFileNames").Text;
				Ui.Press(f, true);
			}));
			steps.Add(Ui.Message(true));
			steps.Add(Ui.On<disassembler.frmMainSplit>(f => f.Close()));
			FromLauncher("btnSplit", steps.ToArray());
			return sConfirmed;
		}

		// Saves the Options dialog of a window of type T that the launcher opens.
		protected void SaveOptions<T>(bool bPromptDelete, bool bDoBatch, int iNumberOfBytes = 65536) where T : Form
		{
			FromLauncher(typeof(T) == typeof(disassembler.frmMainSplit) ? "btnSplit" : "btnUnSplit",
				Ui.On<T>(f => Ui.Click(f, "btnOptions")),
				Ui.On<OptionsForm.frmOptions>(f =>
				{
					Ui.Find<CheckBox>(f, "chkPromptDelete").Checked = bPromptDelete;
					Ui.Find<CheckBox>(f, "chkDoBatch").Checked = bDoBatch;
					Ui.Find<NumericUpDown>(f, "nudNumberOfBytes").Value = iNumberOfBytes;
					Ui.Press(f, true);
				}),
				Ui.On<T>(f => f.Close()));
		}

		protected void FromLauncher(string sButton, params Step[] steps)
		{
			SplitUtil.frmSplitIt launcher = new SplitUtil.frmSplitIt();
			launcher.Show();
			Ui.Run(() => Ui.Click(launcher, sButton), steps);
			launcher.Close();
		}

		protected byte[] MakeFile(string name, int size)
		{
			byte[] data = new byte[size];
			new Random(size).NextBytes(data);
			File.WriteAllBytes(sDir + name, data);
			return data;
		}

		protected byte[] Join(string root, int count)
		{
			return Enumerable.Range(1, count).SelectMany(i => File.ReadAllBytes(sDir + root + ".split" + i)).ToArray();
		}

		protected string[] Pieces(string root)
		{
			return Directory.GetFiles(sDir, root + ".split*").Select(Path.GetFileName).OrderBy(n => n).ToArray();
		}
	}
}
