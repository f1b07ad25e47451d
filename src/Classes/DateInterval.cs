/*
 * Splits a date range into smaller pieces inside its constructor, using a stack of Interval
 * objects. Each popped piece is logged and dropped, or, when rng() reaches 300, halved by
 * SplitDate onto the stack and followed by a two-second pause.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace web_scr_02.Classes
{
    public class Date_Interval
    {
        Stack<Interval> stack = new Stack<Interval>();
        
        public Date_Interval(string d_i,string d_f)
        {
            // Both dates must be exactly yyyy-MM-dd, or ParseExact throws FormatException.
            DateTime start = DateTime.ParseExact(d_i, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            DateTime end = DateTime.ParseExact(d_f, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            stack.Push(new Interval(start, end));

            while (stack.Count != 0)
            {
                Interval current = stack.Pop();
                if (rng() >= 300)
                {
                    Console.WriteLine("Entre " + current.d_i.ToString() + " e " + current.d_f.ToString() + "existem mais que 300 faturas.");
                    SplitDate(current.d_i,current.d_f);
                    Thread.Sleep(2000);
                }
                else
                {
                    Console.WriteLine("Entre " + current.d_i.ToString() + " e " + current.d_f.ToString() + "existem menos que 300 faturas.");
                    continue;
                }
            }
        }
        private int rng()
        {
            // The upper bound of Random.Next is exclusive, so this returns 299 or 300.
            return new Random().Next(299, 301);
        }

        private void SplitDate(DateTime start, DateTime end)
        {
            // A single day cannot be split any further.
            if (DateTime.Compare(start, end) == 0)
            {
                return;
            }
            TimeSpan ts = (end - start);
            // The halves share no day. For days 1 to 10, ts.Days is 9 and 9/2 is 4, so the pieces
            // are days 1–5 and 6–10. Two adjacent days give two single-day pieces, and those are
            // never split again, so the loop ends.
            DateTime midInterval = start.AddDays(ts.Days / 2);
            DateTime midInterval_day_after = midInterval.AddDays(1);
            stack.Push(new Interval(start, midInterval));
            stack.Push(new Interval(midInterval_day_after, end));
        }
        
    }
    public class Interval
    {
        /// <summary>
        /// First and last day of a piece, both included.
        /// </summary>
        public DateTime d_i;
        public DateTime d_f;

        public Interval(DateTime d_i,DateTime d_f)
        {
            this.d_i = d_i;
            this.d_f = d_f;
        }




    }
}
