/*
 * Groups UI references: two rank images, a rank text, a slider and two texts.
 */
using UnityEngine.UI;

public class GainPointPanelManifest
{
    public SImage cRank;
     
    public SImage nRank;

    public Text tRank;

    public Slider slider;

    public Text text;

    public Text closeText;
}
