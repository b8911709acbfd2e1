/*
 * Shows progress for up to eight analysis processes that run ground motions in parallel, with one
 * on-screen slot per thread. On load it binds the active slots to the numbered XAML controls and
 * starts a 200 ms poll. On each poll Timer counts newly reached motions and calls TrackProgress
 * for each slot, which reads trace files in that motion's output folder. When a slot's process has
 * exited, TrackProgress starts the next waiting selected motion through analysisEngine, or marks
 * the thread finished. Once enough threads are finished, Timer closes the window quietly and opens
 * the output view; Skip buttons and a user close instead ask first and then stop processes.
 */
using OpenTK;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Threading;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

using System.Windows.Forms.DataVisualization.Charting;
using OxyPlot;
using OxyPlot.Wpf;
using System.Numerics;


namespace OpenSeesPL
{
	/// <summary>
	/// Interaction logic for MultiProcessProgress.xaml
	/// </summary>
	public partial class MultiProcessProgress : Window
	{
		/// <summary>
		/// Shared document holding motion names, per-thread current motion indices, running flags
		/// and process handles; it must be assigned before the window loads, because Window_Loaded
		/// reads it.
		/// </summary>
		public OpenSeesPLDoc plDoc;

		/// <summary>
		/// Asked to open the pile response profile output once Timer sees all threads finished.
		/// </summary>
		public OpenSeesPLMainWindow mainWindow;

		/// <summary>
		/// Starts the analysis of the next waiting motion when a slot frees up.
		/// </summary>
		public AnalysisEngine analysisEngine;

		/// <summary>
		/// Per-slot control arrays, filled in Window_Loaded from the numbered XAML controls;
		/// entries for inactive slots stay null.
		/// </summary>
		private Button[] btnSkip;
		private GroupBox[] grpCurrentMotion;
		private Label[] lblDescription;
		private ProgressBar[] prgMotion;
		private TextBlock[] txtPercentage;

		private DispatcherTimer dispatcherTimer;

		/// <summary>
		/// Starts at 1 and goes up each time some thread's motion index passes the highest seen;
		/// with four threads on motions 0 to 3, the first Timer call raises it from 1 to 4.
		/// </summary>
		public int m_intNumRecordsReached = 1;

		/// <summary>
		/// Sizes every per-slot array, matching the eight numbered control groups in the XAML.
		/// </summary>
		private int MAXNUMOFTHREADS = 8;

		/// <summary>
		/// Run number last read from traceTot.txt, per slot.
		/// </summary>
		private int[] m_intRunNo;
		/// <summary>
		/// Run number of the previous poll, used to tell a new run from noise.
		/// </summary>
		private int[] m_intLastRun;
		/// <summary>
		/// Total analysis time read from traceTot.txt, the denominator of the percentage.
		/// </summary>
		private double[] m_dbTotalTime;
		/// <summary>
		/// Last raw percentage, kept before clamping, so it can hold values up to 200.
		/// </summary>
		private int[] m_intLastPos;

		/// <summary>
		/// Highest motion index seen on any thread, compared against each poll in Timer.
		/// </summary>
		public int m_intCurrRunningNum;

		/// <summary>
		/// Set when Timer closes the window, so Window_Closing neither prompts nor kills processes.
		/// </summary>
		private bool blQuietExit;

		public MultiProcessProgress()
		{
			InitializeComponent();

			// Created here but only wired and started in Window_Loaded.
			dispatcherTimer = new DispatcherTimer();

			m_intRunNo = new int[MAXNUMOFTHREADS];
			m_intLastRun = new int[MAXNUMOFTHREADS];
			m_dbTotalTime = new double[MAXNUMOFTHREADS];
			m_intLastPos = new int[MAXNUMOFTHREADS];

			grpCurrentMotion = new GroupBox[MAXNUMOFTHREADS];
			lblDescription = new Label[MAXNUMOFTHREADS];
			btnSkip = new Button[MAXNUMOFTHREADS];
			prgMotion = new ProgressBar[MAXNUMOFTHREADS];
			txtPercentage = new TextBlock[MAXNUMOFTHREADS];

			// Slots 2 to 8 are collapsed so they take no space; Window_Loaded shows only the ones
			// in use.
			grpCurrentMotion2.Visibility = Visibility.Hidden;
			grpCurrentMotion2.Visibility = Visibility.Collapsed;
			grpCurrentMotion3.Visibility = Visibility.Hidden;
			grpCurrentMotion3.Visibility = Visibility.Collapsed;
			grpCurrentMotion4.Visibility = Visibility.Hidden;
			grpCurrentMotion4.Visibility = Visibility.Collapsed;
			grpCurrentMotion5.Visibility = Visibility.Hidden;
			grpCurrentMotion5.Visibility = Visibility.Collapsed;
			grpCurrentMotion6.Visibility = Visibility.Hidden;
			grpCurrentMotion6.Visibility = Visibility.Collapsed;
			grpCurrentMotion7.Visibility = Visibility.Hidden;
			grpCurrentMotion7.Visibility = Visibility.Collapsed;
			grpCurrentMotion8.Visibility = Visibility.Hidden;
			grpCurrentMotion8.Visibility = Visibility.Collapsed;			

			blQuietExit = false;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// A slot is bound only if a motion exists for it, so 3 motions on 8 threads set up
			// slots 0 to 2.
			for (int i = 0; i < plDoc.m_intMultiMotion_numOfThreads; i++)
			{
				if (i < plDoc.m_intMultiMotion_numMotions)
				{
					if (i == 0)
					{
						grpCurrentMotion[i] = this.grpCurrentMotion1;
						lblDescription[i] = this.lblDescription1;
						btnSkip[i] = this.btnSkip1;
						prgMotion[i] = this.prgMotion1;
						txtPercentage[i] = this.txtPercentage1;
					}
					else if (i == 1)
					{
						grpCurrentMotion[i] = this.grpCurrentMotion2;
						lblDescription[i] = this.lblDescription2;
						btnSkip[i] = this.btnSkip2;
						prgMotion[i] = this.prgMotion2;
						txtPercentage[i] = this.txtPercentage2;
					}
					else if (i == 2)
					{
						grpCurrentMotion[i] = this.grpCurrentMotion3;
						lblDescription[i] = this.lblDescription3;
						btnSkip[i] = this.btnSkip3;
						prgMotion[i] = this.prgMotion3;
						txtPercentage[i] = this.txtPercentage3;
					}
					else if (i == 3)
					{
						grpCurrentMotion[i] = this.grpCurrentMotion4;
						lblDescription[i] = this.lblDescription4;
						btnSkip[i] = this.btnSkip4;
						prgMotion[i] = this.prgMotion4;
						txtPercentage[i] = this.txtPercentage4;
					}
					else if (i == 4)
					{
						grpCurrentMotion[i] = this.grpCurrentMotion5;
						lblDescription[i] = this.lblDescription5;
						btnSkip[i] = this.btnSkip5;
						prgMotion[i] = this.prgMotion5;
						txtPercentage[i] = this.txtPercentage5;
					}
					else if (i == 5)
					{
						grpCurrentMotion[i] = this.grpCurrentMotion6;
						lblDescription[i] = this.lblDescription6;
						btnSkip[i] = this.btnSkip6;
						prgMotion[i] = this.prgMotion6;
						txtPercentage[i] = this.txtPercentage6;
					}
					else if (i == 6)
					{
						grpCurrentMotion[i] = this.grpCurrentMotion7;
						lblDescription[i] = this.lblDescription7;
						btnSkip[i] = this.btnSkip7;
						prgMotion[i] = this.prgMotion7;
						txtPercentage[i] = this.txtPercentage7;
					}
					else if (i == 7)
					{
						grpCurrentMotion[i] = this.grpCurrentMotion8;
						lblDescription[i] = this.lblDescription8;
						btnSkip[i] = this.btnSkip8;
						prgMotion[i] = this.prgMotion8;
						txtPercentage[i] = this.txtPercentage8;
					}

					grpCurrentMotion[i].Visibility = Visibility.Visible;
					prgMotion[i].Value = 0.0;
					txtPercentage[i].Text = "0%";
					// Run counters start at 1 so the label reads run 1 before any trace file
					// exists.
					m_intLastRun[i] = 1;
					m_intRunNo[i] = 1;
					m_intLastPos[i] = 0;
				}
			}

			// Seeds the highest index from thread 0, so the other threads' starting motions each
			// count once as reached.
			m_intCurrRunningNum = plDoc.m_intMultiMotion_currRunningNum[0];

			// Called once now so the display is filled before the first tick.
			Timer();
			dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
			dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
			dispatcherTimer.Start();
		}

		void dispatcherTimer_Tick(object sender, EventArgs e)
		{
			Timer();
		}

		private void Timer()
		{

			int i;

			string strText;

			int intCountFinish = 0;
			for (i = 0; i < plDoc.m_intMultiMotion_numOfThreads; i++)
			{
				if (i < plDoc.m_intMultiMotion_numMotions)
				{
					if (plDoc.m_intMultiMotion_currRunningNum[i] > m_intCurrRunningNum)
					{
						m_intCurrRunningNum = plDoc.m_intMultiMotion_currRunningNum[i];

						m_intNumRecordsReached++;
					}
				}
			}

			strText = String.Format("Reached: {0:d} / {1:d} Motions.", m_intNumRecordsReached, plDoc.m_intMultiMotionMotion_numOfSelected);
			lblOverallProgress.Content = strText;




			for (i = 0; i < plDoc.m_intMultiMotion_numOfThreads; i++)
			{
				if (i < plDoc.m_intMultiMotionMotion_numOfSelected)
				{
					TrackProgress(i);
				}
			}

			// A positive running flag means the thread is done; TrackProgress sets it to 1 when
			// the process exits and no motion waits.
			for (i = 0; i<plDoc.m_intMultiMotion_numOfThreads; i++)
			{
				if(plDoc.m_intMultiMotion_RunningThreadFlag[i]>0)
				{
					intCountFinish++;
				}
			}


			// For example, with 4 threads and 2 selected motions the window closes after 2 threads
			// finish.
			if(intCountFinish >= plDoc.m_intMultiMotion_numOfThreads || intCountFinish >= plDoc.m_intMultiMotionMotion_numOfSelected)
			{
				dispatcherTimer.Stop();

				// Marked quiet before Close so Window_Closing skips its prompt and kill loop.
				blQuietExit = true;
				Close();

				mainWindow.openPileResponseProfileOutput();
			}
		}


		/// <summary>
		/// Returns -1 when traceTot.txt can't be opened or parsed, otherwise 0, and updates the
		/// slot's header, label, bar and percentage text.
		/// </summary>
		public int TrackProgress(int threadNum)
		{
			double dbTime = 0;

			int i, j;
			string text;
			string str;
			string strText;
			string textOut;
			int progress;
			bool hasOwnWeight = false;

			int motionNum = plDoc.m_intMultiMotion_currRunningNum[threadNum];

			// Output folder is file name plus suffix, then bin, earthquake, and motion name plus
			// suffix.
			String path = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strArrMultiMotion_binNames[motionNum] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[motionNum] + "\\" + plDoc.m_strArrMultiMotion_motionNames[motionNum] + plDoc.m_strFileNameSfx + "\\";

			String strMotion = plDoc.m_strArrMultiMotion_binNames[motionNum] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[motionNum] + "\\" + plDoc.m_strArrMultiMotion_motionNames[motionNum];
			// Slot and motion numbers are shown 1-based.
			String strCaption = String.Format("Current Motion {0:d}: #{1:d} {2}", threadNum + 1, motionNum + 1, strMotion);
			grpCurrentMotion[threadNum].Header = strCaption;






			String filename = path + "traceTot.txt";

			StreamReader sr;
			try
			{
				sr = new StreamReader(filename);
			}
			catch (System.Exception)
			{
				// With no readable totals yet, the label falls back to the last run seen.
				if (m_intLastRun[threadNum] == 1)
				{
					str = "Run 1 of 2: Application of own weight of bridge and columns...";
				}
				else if (m_intLastRun[threadNum] == 2)
				{
					str = "Run 2 of 2: Base shaking...";
				}
				else
				{
					str = "";
				}

				strText = str;
				lblDescription[threadNum].Content = strText;

				return -1;
			}

			try
			{
				text = sr.ReadLine();
				text.Trim();
				// The first line holds the run number and total time; a null separator splits on
				// whitespace, and empty entries are dropped.
				string[] split = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

				m_intRunNo[threadNum] = Convert.ToInt32(split[0]);
				m_dbTotalTime[threadNum] = Convert.ToDouble(split[1]);
			}
			catch (System.Exception)
			{
				sr.Close();
				return -1;
			}

			sr.Close();

			// Run number 11 is treated as run 1 with the own-weight flag, which later adds half
			// the total time to the current time.
			if (m_intRunNo[threadNum] == 11)
			{
				m_intRunNo[threadNum] = 1;
				hasOwnWeight = true;
			}

			if (m_intRunNo[threadNum] == 1)
			{
				str = "Run 1 of 2: Application of own weight of bridge and columns...";
			}
			else if (m_intRunNo[threadNum] == 2)
			{
				str = "Run 2 of 2: Base shaking...";
			}
			else
			{
				// Any other run number keeps the label of the previous run.
				if (m_intLastRun[threadNum] == 1)
				{
					str = "Run 1 of 2: Application of own weight of bridge and columns...";
				}
				else if (m_intLastRun[threadNum] == 2)
				{
					str = "Run 2 of 2: Base shaking...";
				}
				else
				{
					str = "";
				}
			}

			strText = str;
			lblDescription[threadNum].Content = strText;





			// traceCurr.txt holds one number, the current analysis time.
			String filename2 = path + "traceCurr.txt";

			j = 0;
			try
			{
				sr = new StreamReader(filename2);
			}
			catch (System.Exception)
			{
				// Without a readable current time the bar keeps its last position, and the
				// percentage text is left unchanged.
				progress = m_intLastPos[threadNum];

				prgMotion[threadNum].Value = progress;

				return 0;
			}

			try
			{
				text = sr.ReadLine();
				dbTime = Convert.ToDouble(text);
			}
			catch (System.Exception)
			{
				sr.Close();
				progress = m_intLastPos[threadNum];
				prgMotion[threadNum].Value = progress;
				return 0;
			}

			sr.Close();

			if (m_intRunNo[threadNum] == 1)
			{
				if (hasOwnWeight == true)
				{
					// Example: a total of 20 s, current 3 s and the own-weight flag give 3 + 10 =
					// 13 s, which is 65%.
					dbTime += m_dbTotalTime[threadNum] / 2.0;
				}
			}

			//Progress: dbTime / m_dbTotalTime
			progress = (int)(dbTime * 100.0 / m_dbTotalTime[threadNum] + 0.5);

			// The percentage above is rounded half up, e.g. 7.3 of 20 s gives 36.5 + 0.5,
			// truncated to 37. A drop below the last value or a value over 200 is held at the last
			// value within the same run and reset to 0 when the run number rose; if the run number
			// fell, the raw value stays.
			if (progress < m_intLastPos[threadNum] || progress > 200)
			{
				if (m_intLastRun[threadNum] == m_intRunNo[threadNum])
				{
					progress = m_intLastPos[threadNum];
				}
				else if (m_intLastRun[threadNum] < m_intRunNo[threadNum])
				{
					progress = 0;
				}
			}

			// Stored before clamping so the next poll compares against the raw value.
			m_intLastPos[threadNum] = progress;
			m_intLastRun[threadNum] = m_intRunNo[threadNum];



			if (progress > 100)
			{
				progress = 100;
			}
			else if (progress < 0)
			{
				progress = 0;
			}

			// Right-aligned to width 3, e.g. "  5%".
			textOut = String.Format("{0,3:d}%", progress);
			txtPercentage[threadNum].Text = textOut;

			prgMotion[threadNum].Value = progress;





			// Elapsed time is appended only during run 2 once the time is positive.
			if (m_intRunNo[threadNum] == 2 && dbTime > 0)
			{
				strText = String.Format("{0}    (Finished: {1:g} / {2:g} sec)", str, dbTime, m_dbTotalTime[threadNum]);
				lblDescription[threadNum].Content = strText;
			}
			else
			{
				strText = str;
				lblDescription[threadNum].Content = strText;
			}


			// Check if the motion analysis finished.
			// If it finished and there are remaining motions to analyze,
			// then move to the next motion in the waiting queue
			if (progress < 100 && plDoc.m_exeMultiProcess[threadNum].HasExited == true)
			{
				// The process exited before 100%, so the label reports non-convergence; the slot
				// is still reassigned below.
				strText = String.Format("{0}    (Convergence not achieved: {1:g} / {2:g} sec)", str, dbTime, m_dbTotalTime[threadNum]);
				lblDescription[threadNum].Content = strText;
			}
			// Reaching 100% in run 2 alone changes nothing; only an exited process leads to
			// reassignment.
			if ((progress >= 100 && m_intRunNo[threadNum] >= 2) || plDoc.m_exeMultiProcess[threadNum].HasExited == true)
			{
				if (plDoc.m_exeMultiProcess[threadNum].HasExited == true)
				{
					int nextMotion;
					nextMotion = -1;
					// Picks the lowest-index motion that is selected and has a negative running
					// flag.
					for (i = 0; i < plDoc.m_intMultiMotion_numMotions; i++)
					{
						if (plDoc.m_intMultiMotion_RunningMotionFlag[i] < 0 && plDoc.m_intMultiMotionMotion_Selected[i] == 1)
						{
							nextMotion = i;
							break;
						}
					}

					if (nextMotion >= 0)
					{
						// The slot's state is reset so the next motion starts at run 1 and 0%.
						plDoc.m_intMultiMotion_RunningThreadFlag[threadNum] = -1;
						m_intLastPos[threadNum] = 0;
						m_intRunNo[threadNum] = 1;
						m_intLastRun[threadNum] = 1;
						m_dbTotalTime[threadNum] = 1.0;
						progress = m_intLastPos[threadNum];
						textOut = String.Format("{0,3:d}%", progress);
						analysisEngine.CreateAnalysis(nextMotion);
					}
					else
					{
						// No motion waits, so the thread is marked finished for Timer's count.
						plDoc.m_intMultiMotion_RunningThreadFlag[threadNum] = 1;
					}
				}
			}

			return 0;
		}








		/// <summary>
		/// Not quiet, so Window_Closing asks for confirmation and kills live processes.
		/// </summary>
		private void btnStopAll_Click(object sender, RoutedEventArgs e)
		{
			blQuietExit = false;
			Close();
		}

		/// <summary>
		/// Returns 0 if the user declines, 1 when no motion waits (the button becomes "Skipped" and
		/// is disabled), and 9 after starting the next motion.
		/// </summary>
		private int KillCurrentAndMoveToNextMotion(int threadNum)
		{
			int i;
			int startMotion;
			// First, confirm the kill request
			string msg = "Do you want to stop analysis for this motion?";
			MessageBoxResult result = MessageBox.Show(msg, "OpenSeesPL", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
			if (result != MessageBoxResult.Yes)
			{
				return 0;
			}


			int motionNumToKill = plDoc.m_intMultiMotion_currRunningNum[threadNum];
			StreamWriter sw = null;


			String pathToWrite = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strArrMultiMotion_binNames[motionNumToKill] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[motionNumToKill] + "\\" + plDoc.m_strArrMultiMotion_motionNames[motionNumToKill] + plDoc.m_strFileNameSfx + "\\";

			String stopFilename = pathToWrite + "traceStop.txt";
			// Only a live process gets a stop request: traceStop.txt is written in its folder,
			// with 0.0001 for FEA type 3 and 1 otherwise. If the file can't be created, the
			// process is killed instead.
			if(plDoc.m_exeMultiProcess[threadNum].HasExited == false)
			{
				try
				{
					sw = new StreamWriter(stopFilename);
				}
				catch (System.Exception)
				{
					plDoc.m_exeMultiProcess[threadNum].Kill();
				}

				if (sw != null)
				{
					if(plDoc.m_intFEAType == 3)
						sw.WriteLine("0.0001");
					else
						sw.WriteLine("1");

					sw.Close();
				}
			}


			startMotion = -1;

			// Same search as in TrackProgress: the first selected motion with a negative running
			// flag.
			for (i = 0; i<plDoc.m_intMultiMotion_numMotions; i++)
			{
				if (plDoc.m_intMultiMotion_RunningMotionFlag[i]<0 && plDoc.m_intMultiMotionMotion_Selected[i]==1)
				{
					startMotion = i;
					break;
				}
			}

			if (startMotion >= 0)
			{
				// Same reset as in TrackProgress before the new motion is started on this slot.
				plDoc.m_intMultiMotion_RunningThreadFlag[threadNum] = -1;
				m_intLastPos[threadNum] = 0;
				m_intRunNo[threadNum] = 1;
				m_intLastRun[threadNum] = 1;
				m_dbTotalTime[threadNum] = 1.0;
				int progress = m_intLastPos[threadNum];

				analysisEngine.CreateAnalysis(startMotion);
			}
			else
			{
				// Marks the thread finished so Timer can count it toward closing.
				plDoc.m_intMultiMotion_RunningThreadFlag[threadNum] = 1;
				btnSkip[threadNum].Content = "Skipped";
				btnSkip[threadNum].IsEnabled = false;

				return 1;
			}
			return 9;



		}

		/// <summary>
		/// Each Skip button passes its 0-based slot index.
		/// </summary>
		private void btnSkip1_Click(object sender, RoutedEventArgs e)
		{
			KillCurrentAndMoveToNextMotion(0);
		}

		private void btnSkip2_Click(object sender, RoutedEventArgs e)
		{
			KillCurrentAndMoveToNextMotion(1);
		}

		private void btnSkip3_Click(object sender, RoutedEventArgs e)
		{
			KillCurrentAndMoveToNextMotion(2);
		}

		private void btnSkip4_Click(object sender, RoutedEventArgs e)
		{
			KillCurrentAndMoveToNextMotion(3);
		}

		private void btnSkip5_Click(object sender, RoutedEventArgs e)
		{
			KillCurrentAndMoveToNextMotion(4);
		}

		private void btnSkip6_Click(object sender, RoutedEventArgs e)
		{
			KillCurrentAndMoveToNextMotion(5);
		}

		private void btnSkip7_Click(object sender, RoutedEventArgs e)
		{
			KillCurrentAndMoveToNextMotion(6);
		}

		private void btnSkip8_Click(object sender, RoutedEventArgs e)
		{
			KillCurrentAndMoveToNextMotion(7);
		}

		/// <summary>
		/// A quiet close returns at once. Otherwise, declining keeps the window and timer running,
		/// and confirming stops the timer and kills every live process in the active slots.
		/// </summary>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if(blQuietExit == true)
				return;

			// First, confirm the kill request
			string msg = "Do you want to stop the analysis?";
			MessageBoxResult result = MessageBox.Show(msg, "OpenSeesPL", MessageBoxButton.YesNo, MessageBoxImage.Question);
			if (result != MessageBoxResult.Yes)
			{
				e.Cancel = true;
				return;
			}


			dispatcherTimer.Stop();

			for (int i = 0; i < plDoc.m_intMultiMotion_numOfThreads; i++)
			{
				if (i < plDoc.m_intMultiMotion_numMotions)
				{
					if (plDoc.m_exeMultiProcess[i].HasExited == false)
						plDoc.m_exeMultiProcess[i].Kill();				
				}
			}
		}
	}
}
