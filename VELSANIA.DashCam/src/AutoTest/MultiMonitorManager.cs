/*
 * Places a WinForms form on a chosen monitor, either borderless and maximized or centered in that
 * monitor's bounds, and describes each attached monitor as text. Indexes follow Screen.AllScreens
 * order, the same numbering GetMonitorInfo prints, so an index read from that list can be passed
 * straight to ShowOnMonitor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AutoTest
{
    public class MultiMonitorManager
    {
        // 指定显示器索引显示窗体
        public static void ShowOnMonitor(Form form, int monitorIndex, bool fullScreen = false)
        {
            // 检查显示器索引是否有效
            if (monitorIndex < 0 || monitorIndex >= Screen.AllScreens.Length)
            {
                // With two monitors only 0 and 1 pass; a negative index or 2 throws before the
                // form is changed.
                throw new ArgumentException($"显示器索引 {monitorIndex} 无效");
            }

            // 获取目标显示器
            Screen targetScreen = Screen.AllScreens[monitorIndex];

            // 设置窗体初始位置
            form.StartPosition = FormStartPosition.Manual;
            // Moving the form to the screen's top-left corner first puts it on the target monitor,
            // so the full-screen branch maximizes it there.
            form.Location = targetScreen.Bounds.Location;

            // 如果需要全屏显示
            if (fullScreen)
            {
                form.FormBorderStyle = FormBorderStyle.None;
                form.WindowState = FormWindowState.Maximized;
            }
            else
            {
                // 非全屏时居中显示
                form.StartPosition = FormStartPosition.Manual;
                // Centering uses the form's current size: on a 1920x1080 screen at (1920, 0), an
                // 800x600 form lands at (2480, 240).
                form.Location = new Point(
                    targetScreen.Bounds.X + (targetScreen.Bounds.Width - form.Width) / 2,
                    targetScreen.Bounds.Y + (targetScreen.Bounds.Height - form.Height) / 2
                );
            }

            // 显示窗体
            form.Show();
        }

        // 获取显示器信息
        public static List<string> GetMonitorInfo()
        {
            List<string> monitorInfo = new List<string>();
            Screen[] screens = Screen.AllScreens;

            for (int i = 0; i < screens.Length; i++)
            {
                monitorInfo.Add($"显示器 {i}: {screens[i].Bounds.Width}x{screens[i].Bounds.Height} " +
                                $"位置: ({screens[i].Bounds.X}, {screens[i].Bounds.Y}) " +
                                $"{(screens[i].Primary ? "[主显示器]" : "")}");
            }

            return monitorInfo;
        }
    }
}
