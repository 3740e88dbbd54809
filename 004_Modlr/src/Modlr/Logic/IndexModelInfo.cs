using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Eco.Modlr.ModelEditor.NoUI;
using Eco.ObjectRepresentation;

namespace Modlr.Logic
{
	/// <summary>
	/// The state of one model indexing run (ModlrLogicCrossRef): whether it runs and how far it
	/// is, and the errors it found. The check-model button binds to its Is*Visible properties.
	/// </summary>
	public class IndexModelInfo : IObjectWatcherStatus, INotifyPropertyChanged
	{
		public List<ITuple> _errors = new List<ITuple>();
		private bool _working;
		private bool _stopRequested;
		private bool _hasErrors;
		private double _percentDone;
		private DateTime _startTime = DateTime.Now;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>The report of the last run (one line a problem).</summary>
		public string Log { get; private set; } = "";

		public Visibility IsWorkingVisible { get { return _working ? Visibility.Visible : Visibility.Collapsed; } }
		public Visibility IsHasErrorsVisible { get { return !_working && _hasErrors ? Visibility.Visible : Visibility.Collapsed; } }
		public Visibility IsHasNoErrorsVisible { get { return !_working && !_hasErrors ? Visibility.Visible : Visibility.Collapsed; } }

		public bool IsAlreadyStarted(ref double percentDone)
		{
			percentDone = _percentDone;
			return _working;
		}

		/// <summary>Starts (true) or ends the working state; a start clears the errors of the last run.</summary>
		public void BusyAnimation(bool start)
		{
			if (start)
			{
				_errors.Clear();
				_hasErrors = false;
				_stopRequested = false;
				_percentDone = 0;
				_startTime = DateTime.Now;
			}
			_working = start;
			Changed();
		}

		/// <summary>Asks the running indexing to stop at its next status update.</summary>
		public void StopCurrentIndexing()
		{
			if (_working)
				_stopRequested = true;
		}

		/// <summary>The end of a run: its errors (log) are kept and the working state ends.</summary>
		public void Done(bool hasErrors, string log)
		{
			_hasErrors = hasErrors || _errors.Count > 0;
			Log = log ?? "";
			BusyAnimation(false);
		}

		public void UpdateStatus(string status, int pos, int max, DateTime starttime, out bool keepGoing)
		{
			_percentDone = max > 0 ? 100.0 * pos / max : 0;
			keepGoing = !_stopRequested;
		}

		public void AddTupleBasedOnId(ITuple tuplebasedonID)
		{
			_errors.Add(tuplebasedonID);
			_hasErrors = true;
		}

		public DateTime GetSystemStartTime()
		{
			return _startTime;
		}

		private void Changed()
		{
			var h = PropertyChanged;
			if (h == null)
				return;
			h(this, new PropertyChangedEventArgs("IsWorkingVisible"));
			h(this, new PropertyChangedEventArgs("IsHasErrorsVisible"));
			h(this, new PropertyChangedEventArgs("IsHasNoErrorsVisible"));
		}
	}
}
