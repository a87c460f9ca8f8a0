/*
 * A plain data holder: one URL string with an array of click-tracker strings.
 */
namespace Deema
{
    public class Links
    {
        public string Url;
        public string[] Clicktrackers;
    }
}
