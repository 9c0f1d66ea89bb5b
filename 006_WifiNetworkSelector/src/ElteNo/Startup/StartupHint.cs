/*
 * Wraps one startup hint for data binding and lets the user dismiss it for good. The constructor
 * reads a stored choice through DisableableMessage to decide whether the hint starts hidden.
 * CloseHintCommand calls UserCloseHint, which hides the hint and, only when SkipThis is set, saves
 * a false choice so later instances start hidden.
 */
using System.Windows.Input;

namespace ElteNo.Startup
{
	internal class StartupHint : Zalrevel.Startup.NotifyPropertyChangedBase
	{
		private bool _userHidden;
		private bool _skipThis;
		private string _hint = "";
		private bool _showHint = true;

		public StartupHint( string aHint )
		{
			Hint = aHint;
			// A stored false hides the hint from the start; null or true leaves it visible.
			bool? choice = DisableableMessage.GetChoice( Hint );
			if ( choice.HasValue && choice.Value == false )
				_userHidden = true;
		}

		public string Hint
		{
			get { return _hint; }
			set
			{
				_hint = value;
				NotifyPropertyChanged( () => Hint );
			}
		}

		public bool ShowHint
		{
			// The bound flag and the user's dismissal both have to allow it.
			get { return _showHint && !_userHidden; }
			set
			{
				_showHint = value;
				NotifyPropertyChanged( () => ShowHint );
			}
		}

		public bool SkipThis
		{
			get { return _skipThis; }
			set
			{
				_skipThis = value;
				NotifyPropertyChanged( () => SkipThis );
			}
		}

		private void UserCloseHint()
		{
			_userHidden = true;
			if ( SkipThis )
				DisableableMessage.SaveChoice( Hint, false );

			NotifyPropertyChanged( () => ShowHint );
		}

		public ICommand CloseHintCommand
		{
			get { return new Zalrevel.Startup.RelayCommand( o => UserCloseHint(), null ); }
		}
	}
}
