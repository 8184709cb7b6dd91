// Stand-in for the maker's message handler (torneTec.Common.MessageHandler), which cannot be had:
// the message objects, their enums and the placeholder filling that the core library calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using torneTec.Common.MessageResourceHandler;

namespace torneTec.Common.MessageHandler
{
    /// <summary>The first seven values match the core library's Severity.</summary>
    public enum Severity { Trace, Info, Warning, Error, SevereError, SystemError, Question, Verbose, None }

    /// <summary>Same order as the core library's DialogFormat.</summary>
    public enum DialogFormat { Close, OK, OkCancel, RetryCancel, RetryIgnoreAbort, YesNo, YesNoCancel, LogFile, LogView }

    public enum DialogResultCode { None, OK, Cancel, Abort, Retry, Ignore, Yes, No, Close }

    public enum MessageControlView { NotUsedAnymore, ShowOnlyDetailedEntries }

    public enum MessageCreateMode { OnlyInMainThread }

    public enum DisplayMode { ReplaceableDialog }

    public interface IParameterListItem
    {
        string LinkInfo { get; set; }
        object Value { get; set; }
    }

    public class ParameterListItem : IParameterListItem
    {
        public string LinkInfo { get; set; }
        public object Value { get; set; }
    }

    public class UniqueMessageId
    {
        public int MainModuleNumber { get; internal set; }
        public int SubModuleNumber { get; internal set; }
        public int MessageCode { get; internal set; }
    }

    public class MessageInfoCode
    {
        public Severity Severity { get; internal set; }
        public UniqueMessageId UniqueMessageId { get; internal set; }
    }

    public class MessageData
    {
        public MessageInfoCode MessageCode { get; internal set; }
        public string ModuleName { get; internal set; }
    }

    public interface IFilterMessageData
    {
        int Id { get; }
        int Level { get; }
        Severity Severity { get; }
    }

    public interface IMessage
    {
        int Id { get; }
        MessageData Data { get; }
        DialogResultCode DefaultButton { get; set; }
        IList<IMessage> Children { get; }
        IMessage Parent { get; }
        string GetMessageText(CultureInfo culture);
    }

    internal class Message : IMessage
    {
        private static int lastId;
        private readonly ITextResourceContainer texts;

        internal Message(ITextResourceContainer texts, int code, Severity severity, DialogFormat dialogFormat,
            ICollection<IParameterListItem> parameters, IMessage parent, int main, int sub, string moduleName)
        {
            this.texts = texts;
            Id = Interlocked.Increment(ref lastId);
            Data = new MessageData
            {
                ModuleName = moduleName,
                MessageCode = new MessageInfoCode
                {
                    Severity = severity,
                    UniqueMessageId = new UniqueMessageId { MainModuleNumber = main, SubModuleNumber = sub, MessageCode = code }
                }
            };
            DialogFormat = dialogFormat;
            Parameters = new List<IParameterListItem>(parameters ?? new IParameterListItem[0]);
            Parent = parent;
            Children = new List<IMessage>();
            DefaultButton = FirstButton(dialogFormat);
            if (parent != null)
            {
                parent.Children.Add(this);
            }
        }

        public int Id { get; private set; }
        public MessageData Data { get; private set; }
        public DialogResultCode DefaultButton { get; set; }
        public IList<IMessage> Children { get; private set; }
        public IMessage Parent { get; private set; }
        internal DialogFormat DialogFormat { get; private set; }
        internal IList<IParameterListItem> Parameters { get; private set; }

        internal string Identifier
        {
            get
            {
                UniqueMessageId id = Data.MessageCode.UniqueMessageId;
                return string.Format("{0}({1},{2},{3})", Data.MessageCode.Severity, id.MainModuleNumber, id.SubModuleNumber, id.MessageCode);
            }
        }

        public string GetMessageText(CultureInfo culture)
        {
            UniqueMessageId id = Data.MessageCode.UniqueMessageId;
            string text = texts.GetMessageText(id.MainModuleNumber, id.SubModuleNumber, id.MessageCode, culture);
            return MessageHelper.ReplaceParameterPlaceholder(text, Parameters, culture, false);
        }

        internal static DialogResultCode[] Buttons(DialogFormat format)
        {
            switch (format)
            {
                case DialogFormat.OK: return new[] { DialogResultCode.OK };
                case DialogFormat.OkCancel: return new[] { DialogResultCode.OK, DialogResultCode.Cancel };
                case DialogFormat.RetryCancel: return new[] { DialogResultCode.Retry, DialogResultCode.Cancel };
                case DialogFormat.RetryIgnoreAbort: return new[] { DialogResultCode.Retry, DialogResultCode.Ignore, DialogResultCode.Abort };
                case DialogFormat.YesNo: return new[] { DialogResultCode.Yes, DialogResultCode.No };
                case DialogFormat.YesNoCancel: return new[] { DialogResultCode.Yes, DialogResultCode.No, DialogResultCode.Cancel };
                default: return new[] { DialogResultCode.Close };
            }
        }

        private static DialogResultCode FirstButton(DialogFormat format)
        {
            return Buttons(format)[0];
        }
    }

    public static class MessageHelper
    {
        private static readonly Regex Placeholder = new Regex(@"%(\d+)");

        /// <summary>
        /// Replaces %1, %2, ... with the parameter values in the given culture. A placeholder
        /// without a value stays, unless removeUnfilled is set.
        /// </summary>
        public static string ReplaceParameterPlaceholder(string text, ICollection<IParameterListItem> parameters,
            CultureInfo culture, bool removeUnfilled)
        {
            List<IParameterListItem> values = new List<IParameterListItem>(parameters ?? new IParameterListItem[0]);
            return Placeholder.Replace(text, match =>
            {
                int index = int.Parse(match.Groups[1].Value) - 1;
                if (index >= 0 && index < values.Count)
                {
                    return string.Format(culture, "{0}", values[index].Value);
                }
                return removeUnfilled ? string.Empty : match.Value;
            });
        }
    }
}
