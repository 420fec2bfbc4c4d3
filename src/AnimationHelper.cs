/*
 * Static helpers that animate Xamarin.Forms views: shaking, a scale pulse, a short nudge toward
 * one side, sliding a view into another grid cell, and flipping through image files in a grid cell
 * as frames. Each helper does its work inside Task.Run and returns that task, so callers can await
 * the end of the animation. Changes to a grid's children are posted to the main thread, while the
 * translate and scale animations are awaited from the background task. Shake draws its offsets
 * from one shared Random.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading;
using System.Threading.Tasks;

namespace WarriorSmasher
{
    public static class AnimationHelper
    {

        private static Random rand = new Random();


        public static Task Shake(View view, int times = 30)
        {
            uint time = 70;
            return Task.Run(async () =>
            {
                for (int i = 0; i < times; i++)
                {
                    // Random.Next excludes its upper bound, so each offset is from -10 to 9; with
                    // 70 ms per step, the default 30 steps take about 2.1 s.
                    await view.TranslateTo(rand.Next(-10, 10), rand.Next(-10, 10), time);
                }
                // Returns the view to rest so repeated shakes never drift.
                await view.TranslateTo(0, 0, time);
            });
        }

        public static Task Rescale(View view, double scaleTo, uint time = 500)
        {
            return Task.Run(async () =>
            {
                await view.ScaleTo(scaleTo, time);
                // The pulse takes twice the given time, e.g. 1000 ms by default.
                await view.ScaleTo(1, time);
            });
        }

        public static Task MoveTo(Grid grid, View view, int column, int row, uint time = 500)
        {
            return Task.Run(async () =>
            {
                // A throwaway label is placed in the target cell so its position can be read; its
                // offset from the view is the distance to slide.
                Label tempItem = new Label();
                double X = 0;
                double Y = 0;
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    grid.Children.Add(tempItem, column, row);
                    Y = tempItem.Y - view.Y;
                    X = tempItem.X - view.X;
                    grid.Children.Remove(tempItem);
                });
                await view.TranslateTo(X, Y, time);
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // The view is then re-added to the new cell and its translation cleared;
                    // otherwise it would sit offset from that cell.
                    grid.Children.Remove(view);
                    view.TranslationX = 0;
                    view.TranslationY = 0;
                    grid.Children.Add(view, column, row);
                });
            });
        }

        public enum SideEnum
        {
            Up,
            Down,
            Left,
            Right,
        }

        public static Task Select(View view, SideEnum side = SideEnum.Up, uint time = 300)
        {
            return Task.Run(async () =>
            {
                double size = 5;
                double X = 0;
                double Y = 0;
                switch (side)
                {
                    case SideEnum.Up:
                        Y -= size;
                        break;
                    case SideEnum.Down:
                        Y += size;
                        break;
                    case SideEnum.Left:
                        X -= size;
                        break;
                    case SideEnum.Right:
                        X += size;
                        break;
                    default:
                        break;
                }
                await view.TranslateTo(X, Y, time);
                await view.TranslateTo(0, 0, time);
            });
        }

        public static Task Animation(Grid grid, View view, uint time, params string[] images)
        {
            // Row and column come from the view's grid-attached properties and keep the overload's
            // row-then-column order.
            return Animation(grid, Grid.GetRow(view), Grid.GetColumn(view), time, images);
        }

        public static Task Animation(Grid grid, int row, int column, uint time, params string[] images)
        {
            return Task.Run(() =>
            {
                // Frame time uses integer division: 500 ms over 3 images gives 166 ms per frame.
                int t = Convert.ToInt32(time / images.Length);
                Image image = new Image();
                Device.BeginInvokeOnMainThread(() =>
                {
                    grid.Children.Add(image, column, row);
                });

                foreach(string imageString in images)
                {
                    // Posts run in queue order, so frames appear in sequence and the removal below
                    // comes after the last frame.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        image.Source = ImageSource.FromFile(imageString);
                    });
                    Thread.Sleep(t);
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    grid.Children.Remove(image);
                });

            });
        }
    }
}
