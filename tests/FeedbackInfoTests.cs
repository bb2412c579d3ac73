/*
 * Checks the FeedbackInfo bar: a hundred UpdateFeedback calls fill it, one more holds it at 100,
 * and ResetProgressBar empties it without touching the status text.
 */
using System.Windows.Forms;
using feedbackInfo;
using Xunit;

namespace SplitIt.Tests
{
	public class FeedbackInfoTests
	{
		[Fact]
		public void BarFillsInAHundredStepsAndResetKeepsTheStatus()
		{
			using (FeedbackInfo feedback = new FeedbackInfo())
			{
				feedback.Show();
				ProgressBar bar = Ui.Find<ProgressBar>(feedback, "progressBarFeedback");
				feedback.UpdateStatusBar("Copying");
				for (int i = 0; i < 100; i++)
					feedback.UpdateFeedback();
				Assert.Equal(100, bar.Value);
				feedback.UpdateFeedback();
				Assert.Equal(100, bar.Value);

				feedback.ResetProgressBar();
				Assert.Equal(0, bar.Value);
				Assert.Equal("Copying", Ui.Find<StatusBar>(feedback, "statusBarFeedback").Text);
			}
		}
	}
}
