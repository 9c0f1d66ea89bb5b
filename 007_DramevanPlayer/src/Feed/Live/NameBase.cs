/*
 * Name-keyed diagnostic rows for data binding. Observer is a collection that refuses duplicate
 * names. NameValue holds a stored value and raises a change when it is set. NameValueObserver
 * computes its Value from a delegate on every read and carries the Observer flag, so a poller can
 * call Updated("Value") to make bindings re-read it.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace DramevanPlayer.Feed.Live
{
	public class Observer : ObservableCollection<object>
	{
		public bool Add(NameBase item)
		{
			foreach (NameBase value in this)
			{
				// A row whose name is already present is not added, and false is returned.
				if (item.Name == value.Name)
					return false;
			}

			base.Add(item);
			return true;
		}

		public NameValue<TYPE> Get<TYPE>(string name)
		{
			foreach (NameBase value in this)
			{
				// If the name belongs to a row of another type, such as an observer row, the cast
				// yields null.
				if (name == value.Name)
					return value as NameValue<TYPE>;
			}

			// A missing name creates and adds an empty row, so later calls find the same instance.
			NameValue<TYPE> nb = new NameValue<TYPE>(name);
			Add(nb);
			return nb;
		}

		public NameValueObserver<TYPE> GetObserver<TYPE>(string name)
		{
			foreach (NameBase value in this)
			{
				if (name == value.Name)
					return value as NameValueObserver<TYPE>;
			}

			return null;
		}
	}

	public class NameBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected bool _observer;
		protected string _name;

		public NameBase(string name)
		{
			_observer = false;
			_name = name;
		}

		public bool Observer
		{
			get { return _observer; }
			set { _observer = value; }
		}

		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Raises PropertyChanged with the given property name, if anyone is listening.
		/// </summary>
		public void Updated(string col)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(col));
		}
	}

	public class NameValue<TYPE> : NameBase
	{
		protected TYPE _value;

		public NameValue(string name) : base(name) { }

		public NameValue(string name, TYPE value) : base(name)
		{
			_value = value;
		}

		public TYPE Value
		{
			get { return _value; }
			set { _value = value;  Updated("Value"); }
		}
	}

	public class NameValueObserver<TYPE> : NameBase
	{
		public delegate TYPE tObserver();
		protected tObserver _fnObserver;

		public NameValueObserver(string name, tObserver observer) : base(name)
		{
			_fnObserver		= observer;
			// Marked as an observer so that periodic polling refreshes it.
			_observer		= true;
		}

		public TYPE Value
		{
			get { return _fnObserver(); }
		}
	}
}
