// Stand-in for the RTL TextMesh Pro package: its text component is a TextMesh Pro text.
namespace RTLTMPro
{
    public class RTLTextMeshPro : TMPro.TextMeshProUGUI
    {
    }
}
