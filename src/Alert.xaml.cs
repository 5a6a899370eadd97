using System;
using System.Windows;

namespace pelbeTo
{
    public partial class Alert : Window
    {
        public enum Result { FirstButton, SecondButton }

        private Result _result = Result.FirstButton;

        /// <summary>
        /// secondButton may be null: then there is no second button.
        /// </summary>
        public Alert(string title, string message, string firstButton, string secondButton)
        {
            this.InitializeComponent();
            this.Title = title;
            this._MessageText.Text = message;
            this._FirstButton.Content = firstButton;
            if (secondButton == null)
                this._SecondButton.Visibility = Visibility.Collapsed;
            else
                this._SecondButton.Content = secondButton;
        }

        /// <summary>
        /// Shows the alert over owner. When it closes, callback (which may be null) gets the
        /// button pressed; closing it otherwise counts as the first button.
        /// </summary>
        public void Show(Window owner, Action<Result> callback)
        {
            this.Owner = owner;
            this.Closed += (o, e) => callback?.Invoke(_result);
            this.Show();
        }

        private void PressFirstButton(object sender, RoutedEventArgs e)
        {
            _result = Result.FirstButton;
            Close();
        }

        private void PressSecondButton(object sender, RoutedEventArgs e)
        {
            _result = Result.SecondButton;
            Close();
        }
    }
}
