/*
 * Supplies colours for charts. One method returns a random opaque colour from a generator shared
 * by all calls, and the other returns a fixed red, green, blue text string chosen by an index.
 */
using System;
using System.Drawing;
using System.Web;

namespace WebDashboard
{
    public class RandomColours
    {
        /// <summary>
        /// The generator is created once for the class and reused by every call, rather than being
        /// reseeded on each call.
        /// </summary>
        static readonly Random rand = new Random();

        public static Color GetRandomColour()
        {
            // Next(256) returns 0 to 255 for each of red, green and blue, and FromArgb with three
            // values sets alpha to 255.
            return Color.FromArgb(rand.Next(256), rand.Next(256), rand.Next(256));
        }

        /// <summary>
        /// Returns comma-separated red, green and blue text for indexes 0 to 20, and the default
        /// for any other index, negative ones included. Spacing differs between entries: index 1
        /// has spaces after its commas and index 0 has none, so code that parses the text must
        /// accept both forms.
        /// </summary>
        public static string PickRGB(int iColour)
        {
            string vRGB = "";

            switch (iColour)
            {
                case 0:
                    vRGB = "95,158,160";
                    break;
                case 1:
                    vRGB = "213, 235, 52";
                    break;
                case 2:
                    vRGB = "174, 235, 52";
                    break;
                case 3:
                    vRGB = "235, 140, 52";
                    break;
                case 4:
                    vRGB = "52, 177, 235";
                    break;
                case 5:
                    vRGB = "52, 235, 186";
                    break;
                case 6:
                    vRGB = "208, 235, 52";
                    break;
                case 7:
                    vRGB = "52, 198, 235";
                    break;
                case 8:
                    vRGB = "235, 116, 52";
                    break;
                case 9:
                    vRGB = "235, 159, 52";
                    break;
                case 10:
                    vRGB = "235, 201, 52";
                    break;
                case 11:
                    vRGB = "205, 235, 52";
                    break;
                case 12:
                    vRGB = "226, 52, 235";
                    break;

                case 13:
                    vRGB = "229,255,204";
                    break;
                case 14:
                    vRGB = "153,204,255";
                    break;
                case 15: //lush
                    vRGB = "102,204,0";
                    break;
                case 16:
                    vRGB = "255,204,153";
                    break;

                case 17:
                    vRGB = "0,128,255";
                    break;
                case 18: //silver
                    vRGB = "224,224,224";
                    break;
                case 19: //sea green
                    vRGB = "0,204,102";
                    break;
                case 20: //peer green
                    vRGB = "153,255,51";
                    break;
                // Every index above 20 lands here. A caller that numbers 25 series from 0 gets
                // this same shade for indexes 21 to 24.
                default:
                    vRGB = "128,128,128"; //ash
                    break;
               

            }
            return vRGB;
        }
    }
}
