/*
 * A rightSLE that shows a clock or a running time, rewritten by a Windows Forms timer. Start
 * stores the start as seconds since midnight and enables the timer; each tick calls sleTimer,
 * which sets the text by Style. Stop adds the elapsed whole seconds to nPrevCount, so a later
 * Start keeps counting on. Interval is applied only in Start.
 */
using System;
using XSharp;
using static XSharp.Core.Functions;

namespace solvoVia
{
	public class timerSLE : rightSLE
	{
		protected System.Windows.Forms.Timer myTimer;
		protected UInt32 nTimerHandle = 0;
		protected int nPrevCount = 0;
		protected Double nStartSeconds = 0.0;
		protected Double nSeconds = 0.0;
		/// <summary>
		/// Style 0 shows the time of day, 1 total seconds, 2 whole minutes, 3 minutes rounded to
		/// two decimals; other values leave the text alone.
		/// </summary>
		protected int nStyle = 1;
		protected int nTimeOut = 500;
		public timerSLE()
		{
			this.myTimer = new System.Windows.Forms.Timer();
			this.myTimer.Tick += new EventHandler (this.TimerEventProcessor);
			return;
		}
		public int Style
		{


			set
			{
				this.nStyle = value;
			}
		}
		public int Interval
		{


			set
			{
				this.nTimeOut = value;
			}
		}
		public void Start()
		{

			if (this.myTimer != null)
			{
				this.myTimer.Interval = this.nTimeOut;
				this.nStartSeconds = Seconds();
				this.myTimer.Enabled = true;
					this.myTimer.Start();
			}
		}
		public void Stop()
		{

			if (this.myTimer != null)
			{
				this.myTimer.Stop();
				this.myTimer.Enabled = false;
				this.nPrevCount = this.nPrevCount + (int) ElapsedSeconds();
			}
		}
		/// <summary>
		/// Seconds since Start. Seconds counts from midnight, so a run across midnight adds a day's
		/// seconds.
		/// </summary>
		protected Double ElapsedSeconds()
		{
			// Started at 86390 and read at 10: (10 - 86390 + 86400) % 86400 = 20 seconds.
			return (Seconds() - this.nStartSeconds + 86400) % 86400;
		}
		public void sleTimer()
		{
			if (this.nStyle == 0)
			{
				this.Text = Time() ;
			}
			else if (this.nStyle == 1)
			{
				this.Text = (this.nPrevCount + (int) ElapsedSeconds()).ToString() ;
			}
			else if (this.nStyle == 2)
			{
				this.Text = ((this.nPrevCount + (int) ElapsedSeconds()) / 60).ToString() ;
			}
			else if (this.nStyle == 3)
			{
				this.Text = System.Math.Round(((ElapsedSeconds() + this.nPrevCount) / 60), 2).ToString() ;
			}
		}
		public void TimerEventProcessor(object oMyObject, System.EventArgs e)
		{
			this.sleTimer();
		}
	}

}
