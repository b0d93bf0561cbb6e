/*
 * Stores a box's position and size, and derives its four edges from them.
 */
using System;
using Xamarin.Forms;

namespace xpulsar.Models
{
	public class Pos
    {
		public Double X { get; set; }
		public Double Y { get; set; }
		public Double W { get; set; }
		public Double H { get; set; }
		public Boolean IsFirst { get; set; }
		public Pos()
		{
		}

        public double Top
        {
            get { return Y; }
        }

        public double Bottom
        {
            // Bottom is Y plus H, so Y 10 and H 5 give 15; Right follows the same rule with X and
            // W.
            get { return Y + H; }
        }

        public double Left
        {
            get { return X; }
        }

        public double Right
        {
            get { return X + W; }
        }
    }
        
}
