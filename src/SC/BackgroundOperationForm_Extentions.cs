/*
 * Extension methods that run Registrator.GetAnswer or Registrator.Command through
 * BackgroundOperation.Run, with or without a description, and return the value the lambda
 * captured.
 */
using System.Windows.Forms;

namespace SC
{
	static class BackgroundOperationForm_Extentions
	{
		public static string GetAnswerNice(this Brivato.EKKR.Registrator R, string cmd)
		{
			string answer = null;
			// The result comes back through the closure; answer stays null unless the lambda
			// assigns it before Run returns.
			BackgroundOperation.Run(() => answer = R.GetAnswer(cmd));
			return answer;
		}
		public static string GetAnswerNice(this Brivato.EKKR.Registrator R, string cmd, string description)
		{
			string answer = null;
			BackgroundOperation.Run(description, () => answer = R.GetAnswer(cmd));
			return answer;
		}
		public static Brivato.EKKR.ResponseMessageList CommandNice(this Brivato.EKKR.Registrator R, string cmd)
		{
			Brivato.EKKR.ResponseMessageList list = null;
			BackgroundOperation.Run(() => list = R.Command(cmd));
			return list;
		}
		public static Brivato.EKKR.ResponseMessageList CommandNice(this Brivato.EKKR.Registrator R, string cmd, string description)
		{
			Brivato.EKKR.ResponseMessageList list = null;
			BackgroundOperation.Run(description, () => list = R.Command(cmd));
			return list;
		}
	}
}
