/// <summary>
/// Plain settings object holding a dialog's title, description and two button labels.
/// </summary>
public class DialogConfig
{
   public string title { set; get; }
    public string description{ set; get; }
    public string okButtonText{ set; get; }
    public string cancelButtonText{ set; get; }


}
