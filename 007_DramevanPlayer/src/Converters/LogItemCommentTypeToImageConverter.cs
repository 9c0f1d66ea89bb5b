/*
 * Maps a CommentType log entry to one of the mark resources. A comment whose message is "BOOKMARK"
 * gets the bookmark mark. Otherwise its CommentTypeA correctness decides the mark, and for
 * NOT_RELEVANT the sign of NumericGrade decides. Every input that matches none of these gets
 * NoMark.
 */
namespace DramevanPlayer.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using DramevanPlayer.Model;
    using Zalrevel.UnifiedLogLib;
    using static Zalrevel.UnifiedLogLib.Enumerations;

    public class LogItemCommentTypeToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is CommentType)
            {
                CommentType commentType = (CommentType)value;
                {
                    if (commentType != null)
                    {
                        // The bookmark test comes before the validity test, so a bookmark shows
                        // its mark even when IsValidCommentType is false. The text match is exact
                        // and case-sensitive.
                        if (commentType.Message != null && commentType.Message.PrimitiveValue == "BOOKMARK")
                            return App.Current.Resources["BookmarkMark"];
                        else if (commentType.IsValidCommentType)
                            switch (commentType.CommentTypeA)
                            {
                                // NOT_RELEVANT defers to the numeric grade. For example, grade -2
                                // gives NotCorrectMark, 3 gives CorrectMark, and 0 or an invalid
                                // grade gives NoMark.
                                case CorrectnessEnum.NOT_RELEVANT:
                                    if (commentType.IsValidNumericGrade)
                                        if (commentType.NumericGrade < 0)
                                            return App.Current.Resources["NotCorrectMark"];
                                        else if (commentType.NumericGrade > 0)
                                            return App.Current.Resources["CorrectMark"];
                                        else
                                            return App.Current.Resources["NoMark"];
                                    else
                                        return App.Current.Resources["NoMark"];
                                // An explicit CORRECT or INCORRECT wins over any numeric grade on
                                // the comment.
                                case CorrectnessEnum.CORRECT:
                                    return App.Current.Resources["CorrectMark"];
                                case CorrectnessEnum.INCORRECT:
                                    return App.Current.Resources["NotCorrectMark"];
                                default:
                                    return App.Current.Resources["NoMark"];
                            }
                    }
                }
            }
            // Reached for values that are not CommentType, and for comments whose
            // IsValidCommentType is false, because that else-if has no else.
            return App.Current.Resources["NoMark"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
