namespace torneTec.SystemDesk.Core.Special
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Class of the trace listener for the text box in the property grid.
    /// </summary>
    public class TextBoxTraceListener : TraceListener
    {
        private delegate void AppendTextDelegate(string text);
        private delegate void SetTextDelegate(string text);

        private static TextBoxTraceListener self;

        private TextBox textBox;
        private AppendTextDelegate appendText;
        private SetTextDelegate setText;
        /// <summary>
        /// Collects text written before a box is connected. It is shown once on connect and emptied
        /// only by Close while no box is connected.
        /// </summary>
        private StringBuilder textBuffer = new StringBuilder();

        /// <summary>
        /// Private constructor.
        /// </summary>
        private TextBoxTraceListener()
        {
        }

        /// <summary>
        /// Gets an instance of the text box trace listener (singleton pattern).
        /// </summary>
        /// <returns>Returns the singleton object.</returns>
        public static TextBoxTraceListener GetInstance()
        {
            // The first call creates the listener and adds it to Debug.Listeners; later calls
            // return that same object.
            if (self == null)
            {
                self = new TextBoxTraceListener();
                Debug.Listeners.Add(self);
            }

            return self;
        }

        /// <summary>
        /// Connects to the interting text box.
        /// </summary>
        /// <param name="textBox">The text box where it should be inserted.</param>
        public void ConnectToTextBox(TextBox textBox)
        {
            DoAssert.IfArgumentNull(textBox, "textBox");

            // The delegates are cached so that BeginInvoke can run them on the box's UI thread.
            // They are set before the box, so a writer that sees the box finds them set.
            appendText = textBox.AppendText;
            setText = SetText;

            // GetInstance creates the only instance, so self and this are the same object.
            self.textBox = textBox;

            // Buffered text replaces the box's current content. Off the UI thread this is posted
            // and happens later.
            if (textBox.InvokeRequired)
            {
                this.textBox.BeginInvoke(setText, textBuffer.ToString());
            }
            else
            {
                this.textBox.Text = textBuffer.ToString();
            }
            
        }

        /// <summary>
        /// Writes a new line into the text box.
        /// </summary>
        /// <param name="message">The text which will be displayed in the text box.</param>
        public override void WriteLine(string message)
        {
            Write(message + Environment.NewLine);
        }

        /// <summary>
        /// Writes the text into the text box.
        /// </summary>
        /// <param name="message">The text which should be written into the text box.</param>
        public override void Write(string message)
        {
            // WriteInternal is marked Conditional("DEBUG"), so without DEBUG this call is removed
            // and nothing is written or buffered.
            this.WriteInternal(message);
        }

        /// <summary>
        /// Writes the text into the text box.
        /// </summary>
        /// <param name="message">The text which should be written into the text box.</param>
        [Conditional("DEBUG")]
        private void WriteInternal(string message)
        {
            // Until a box is connected, all text is buffered with no size limit.
            if (textBox == null)
            {
                textBuffer.Append(message);
                return;
            }

            // Once the box is disposed, writes are dropped.
            if (!textBox.IsDisposed)
            {
                if (textBox.InvokeRequired)
                {
                    // The post is asynchronous; the Sleep then yields the writing thread after
                    // every post.
                    textBox.BeginInvoke(appendText, message);
                    Thread.Sleep(1);
                }
                else
                {
                    try
                    {
                        textBox.AppendText(message);
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                        // A Win32Exception from AppendText is ignored and that text is lost.
                        ;
                    }
                }
            }
        }

        /// <summary>
        /// Closes this listener.
        /// </summary>
        public override void Close()
        {
            if (textBox == null)
            {
                // With no box connected, closing discards the buffered text.
                textBuffer = new StringBuilder();
                return;
            }

            if (!textBox.IsDisposed)
            {
                if (textBox.InvokeRequired)
                {
                    // The listener stays registered and connected, so later writes still reach the
                    // box.
                    textBox.BeginInvoke(setText, string.Empty);
                    return;
                }

                textBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Sets the text in the text box.
        /// </summary>
        /// <param name="text">The text which is displayed.</param>
        private void SetText(string text)
        {
            // Runs on the box's UI thread when posted through BeginInvoke.
            textBox.Text = text;
        }
    }
}
