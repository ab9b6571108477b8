/*
 * Builds and shows a modal dialog in code. The four shorter Show overloads fill in the default
 * title, the OK button and the first default button, then call the full overload. The full
 * overload moves the work onto the application's dispatcher thread when needed. ShowDialog turns
 * the button flags into at most two buttons, an affirmative one first and a negative one second,
 * and reports which of them closed the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenneNia.UI.Controls
{
    /// <summary>
    /// 模态消息框。可在任何线程调用（转到界面线程显示），返回用户的选择。
    /// </summary>
    public static class MetroMessageBox
    {
        private const string DefaultTitle = "提示";

        public static MetroMessageBoxResult Show(string message)
        {
            return Show(DefaultTitle, message, MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.Button1);
        }

        public static MetroMessageBoxResult Show(string message, MetroMessageBoxButton button)
        {
            return Show(DefaultTitle, message, button, MetroMessageBoxDefaultButton.Button1);
        }

        public static MetroMessageBoxResult Show(string title, string message)
        {
            return Show(title, message, MetroMessageBoxButton.OK, MetroMessageBoxDefaultButton.Button1);
        }

        public static MetroMessageBoxResult Show(string title, string message, MetroMessageBoxButton button)
        {
            return Show(title, message, button, MetroMessageBoxDefaultButton.Button1);
        }

        public static MetroMessageBoxResult Show(string title, string message, MetroMessageBoxButton button,
            MetroMessageBoxDefaultButton defaultButton)
        {
            Application app = Application.Current;
            // When there is no Application.Current, the dialog is built and shown on the calling
            // thread itself.
            if (app != null && !app.Dispatcher.CheckAccess())
            {
                // Dispatcher.Invoke blocks the caller until the dialog has closed on the UI
                // thread, then hands back its result.
                return (MetroMessageBoxResult)app.Dispatcher.Invoke(
                    new Func<MetroMessageBoxResult>(() => ShowDialog(title, message, button, defaultButton)));
            }
            return ShowDialog(title, message, button, defaultButton);
        }

        private static MetroMessageBoxResult ShowDialog(string title, string message, MetroMessageBoxButton button,
            MetroMessageBoxDefaultButton defaultButton)
        {
            // 肯定的按钮在前，否定的在后
            bool affirmativeIsYes = (button & MetroMessageBoxButton.YES) != 0;
            // OK and YES both map to the single first button, and YES only changes its caption.
            // OK|YES therefore gives one button labelled "是"; CANCEL and NO likewise share the
            // second button.
            bool hasAffirmative = (button & (MetroMessageBoxButton.OK | MetroMessageBoxButton.YES)) != 0;
            bool negativeIsNo = (button & MetroMessageBoxButton.NO) != 0;
            bool hasNegative = (button & (MetroMessageBoxButton.CANCEL | MetroMessageBoxButton.NO)) != 0;
            // A value with none of the four bits, such as 0, still gets a single OK button so that
            // the dialog can be closed.
            if (!hasAffirmative && !hasNegative)
            {
                hasAffirmative = true;
            }

            // 直接关闭窗口：有否定按钮时算否定，否则算确定
            MetroMessageBoxResult result = hasNegative ? MetroMessageBoxResult.Cancel : MetroMessageBoxResult.OK;

            var window = new Window
            {
                Title = string.IsNullOrEmpty(title) ? DefaultTitle : title,
                SizeToContent = SizeToContent.WidthAndHeight,
                MinWidth = 280,
                MaxWidth = 520,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            // An owner is used only when the main window exists, is visible, and is not this
            // dialog itself; otherwise the dialog stays centred on the screen.
            Window owner = Application.Current != null ? Application.Current.MainWindow : null;
            if (owner != null && owner != window && owner.IsVisible)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            var buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 16, 0, 0)
            };

            if (hasAffirmative)
            {
                // The first button is the default when Button1 is asked for or when there is no
                // negative button. For example, YesNo with Button2 makes "否" the default, while OK
                // alone with Button2 still makes "确定" the default.
                Button ok = CreateButton(affirmativeIsYes ? "是" : "确定",
                    defaultButton == MetroMessageBoxDefaultButton.Button1 || !hasNegative);
                ok.Click += (s, e) =>
                {
                    result = MetroMessageBoxResult.OK;
                    window.Close();
                };
                buttons.Children.Add(ok);
            }

            if (hasNegative)
            {
                Button cancel = CreateButton(negativeIsNo ? "否" : "取消",
                    defaultButton == MetroMessageBoxDefaultButton.Button2 || !hasAffirmative);
                // IsCancel lets Escape click this button, giving Cancel. Without a negative
                // button, Escape does nothing, and closing through the title bar keeps the initial
                // result.
                cancel.IsCancel = true;
                cancel.Click += (s, e) =>
                {
                    result = MetroMessageBoxResult.Cancel;
                    window.Close();
                };
                buttons.Children.Add(cancel);
            }

            var panel = new StackPanel { Margin = new Thickness(20) };
            // A null message is shown as empty text.
            panel.Children.Add(new TextBlock { Text = message ?? string.Empty, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(buttons);
            window.Content = panel;

            // ShowDialog blocks until the window closes; the click handlers have already stored
            // the choice in the captured result.
            window.ShowDialog();
            return result;
        }

        private static Button CreateButton(string text, bool isDefault)
        {
            var button = new Button
            {
                Content = text,
                MinWidth = 72,
                Margin = new Thickness(8, 0, 0, 0),
                IsDefault = isDefault
            };
            if (isDefault)
            {
                // Focus waits for Loaded, because a button that is not yet in a shown visual tree
                // cannot take keyboard focus.
                button.Loaded += (s, e) => button.Focus();
            }
            return button;
        }
    }
}
