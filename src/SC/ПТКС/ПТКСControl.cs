using System;
using System.ComponentModel;
using System.Windows.Forms;
using Helpers;
using Brivato.EKKR;
using System.ServiceModel;
using Brivato.SRPC;
using Brivato;
using System.Threading;

namespace SC.ПТКС
{
	public class ПТКСControl : EntitledUserControl
	{
		internal readonly BindingList<Получатель> получатели = new BindingList<Получатель>();

		protected override void OnLoad(EventArgs args)
		{
			base.OnLoad(args);
			var form = TopLevelControl as Form;
			if (form != null)
			{
				form.FormClosed += (o, e) => { form_closed = true; };
			}
			// Loading runs on a pool thread so the form stays responsive while the device is
			// polled one recipient at a time.
			ThreadPool.QueueUserWorkItem(load);
		}

		protected bool form_closed { get; private set; }
		private void load(object _unused_)
		{
			// Numbers 1 to 999 are tried in order; a reply that does not parse or any other error
			// stops the scan, while a device error for one number only skips it.
			for (int i = 1; i < 1000; i++)
			{
				if (form_closed)
					return;
				try
				{
					var response = FR.Command("PRGT{0:D5}", i);
					// Checked again after the blocking call so nothing is queued to a control
					// whose form has already closed.
					if (form_closed)
						return;
					var r = Получатель.TryParse(response);
					if (r != null)
					{
						// The binding list is bound to UI controls, so additions are marshalled to
						// the UI thread.
						this.BeginInvokeAction(delegate
						{
							получатели.Add(r);
						});
					}
					else
					{
						break;
					}
				}
				catch (EkkrOperationErrorException)
				{
					// получатель с таким номером отсутствует
				}
				catch (Exception x)
				{
					// произошла непредвиденная ошибка (например, связь отсутствует): the scan stops
					// and the error is shown on the UI thread.
					this.BeginInvokeAction(() => { throw x; });
					break;
				}
			}
			// Runs on the UI thread after the scan ends, whether it stopped at a parse failure, at
			// 999 or at an early break.
			this.BeginInvokeAction(OnПолучателиЗагружены);
		}

		protected virtual void OnПолучателиЗагружены()
		{
		}
	}
}
