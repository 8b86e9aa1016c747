namespace RalriNo.Common
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Interactivity;
	using System.Windows.Media;

	/// <summary>
	/// A play/pause button behavior that acts along with a MediaElement control by hand.
	/// </summary>
	public class PlayPauseMediaElementAction : TriggerAction<Button>
	{
		/// <summary>
		/// Identifies the PlayContent dependency property.
		/// </summary>
		public static readonly DependencyProperty PlayContentProperty = DependencyProperty.Register("PlayContent", typeof(object), typeof(PlayPauseMediaElementAction), new PropertyMetadata(OnPlayContentUpdated));

		/// <summary>
		/// Identifies the PauseContent dependency property.
		/// </summary>
		public static readonly DependencyProperty PauseContentProperty = DependencyProperty.Register("PauseContent", typeof(object), typeof(PlayPauseMediaElementAction), new PropertyMetadata((PropertyChangedCallback)null));

		/// <summary>
		/// Identifies the TargetMediaElement dependency property.
		/// </summary>
		public static readonly DependencyProperty TargetMediaElementProperty = DependencyProperty.Register("TargetMediaElement", typeof(MediaElement), typeof(PlayPauseMediaElementAction), new PropertyMetadata((PropertyChangedCallback)null));

		/// <summary>
		/// Initializes a new instance of the PlayPauseMediaElementAction class.
		/// </summary>
		public PlayPauseMediaElementAction()
		{
		}

		/// <summary>
		/// Invokes the trigger action.
		/// </summary>
		/// <param name="parameter">Not used.</param>
		protected override void Invoke(object parameter)
		{
			// TargetMediaElement must be set. In any state other than Playing, Paused or Stopped,
			// such as Opening or Buffering, a click does nothing.
			if (this.TargetMediaElement.CurrentState == MediaElementState.Playing)
			{
				this.TargetMediaElement.Pause();
				// The button shows the action the next click will perform: play content while
				// paused, pause content while playing.
				this.AssociatedObject.Content = this.PlayContent;
			}
			else if (this.TargetMediaElement.CurrentState == MediaElementState.Paused ||
				this.TargetMediaElement.CurrentState == MediaElementState.Stopped)
			{
				this.TargetMediaElement.Play();
				this.AssociatedObject.Content = this.PauseContent;
			}
		}

		/// <summary>
		/// Gets or sets the content to display during play.
		/// </summary>
		public object PlayContent
		{
			get
			{
				return this.GetValue(PlayContentProperty);
			}

			set
			{
				this.SetValue(PlayContentProperty, value);
			}
		}

		/// <summary>
		/// Handles play content property changed events
		/// </summary>
		/// <param name="d">dependency object</param>
		/// <param name="e">property args.</param>
		private static void OnPlayContentUpdated(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var playPause = (PlayPauseMediaElementAction)d;
			// The new value is written back to the same property. An equal value raises no further
			// change, so this does not recurse.
			playPause.PlayContent = e.NewValue;
		}

		/// <summary>
		/// Gets or sets the content to display during pause.
		/// </summary>
		public object PauseContent
		{
			get
			{
				return this.GetValue(PauseContentProperty);
			}

			set
			{
				this.SetValue(PauseContentProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the target media element this behavior should play and pause
		/// </summary>
		public MediaElement TargetMediaElement
		{
			get
			{
				return (MediaElement)this.GetValue(TargetMediaElementProperty);
			}

			set
			{
				this.SetValue(TargetMediaElementProperty, value);
			}
		}
	}
}
