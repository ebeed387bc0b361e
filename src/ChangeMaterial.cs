/*
 * Every half second, switches a material between day, transition and night looks based on the
 * sky's current hour. Properties are copied from the matching source material, and the shader is
 * replaced only when the band changes.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{
    public Material material;
    public Material day;
    public Material night;
    public Material mid;
    private float timeBeforeChangement = 0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private int index = -1;
    // Update is called once per frame
    void Update()
    {
        // The timer starts at 0, so the first frame already picks a band.
        timeBeforeChangement -= Time.deltaTime;
        if(timeBeforeChangement > 0){
            return;
        }
        timeBeforeChangement = 0.5f;
        
        // The day band is strictly between dayStart and dayEnd. The two transition bands cover the
        // two hours up to and including dayStart, and the hour starting at dayEnd.
        if (GlobalScript_SkyDomeEnvironement.Hour > GlobalScript_SkyDomeEnvironement.dayStart && GlobalScript_SkyDomeEnvironement.Hour < GlobalScript_SkyDomeEnvironement.dayEnd)
        {
            material.CopyPropertiesFromMaterial(day);
            if(index == 0){
                return;
            }
            material.shader = day.shader;
            index = 0;
        }
        else if (GlobalScript_SkyDomeEnvironement.Hour > GlobalScript_SkyDomeEnvironement.dayStart - 2 && GlobalScript_SkyDomeEnvironement.Hour <= GlobalScript_SkyDomeEnvironement.dayStart)
        {
            material.CopyPropertiesFromMaterial(mid);
            if(index == 1){
                return;
            }
            material.shader = mid.shader;
            index = 1;
        }
        else if (GlobalScript_SkyDomeEnvironement.Hour >= GlobalScript_SkyDomeEnvironement.dayEnd && GlobalScript_SkyDomeEnvironement.Hour < GlobalScript_SkyDomeEnvironement.dayEnd + 1)
        {
            material.CopyPropertiesFromMaterial(mid);
            if(index == 2){
                return;
            }
            material.shader = mid.shader;
            index = 2;
        }
        else { 
            // Night returns before copying while already in band 3, so its properties are copied
            // once per entry. The other bands copy every half second.
            if(index == 3){
                return;
            }
            material.shader = night.shader;
            material.CopyPropertiesFromMaterial(night);
            index = 3;
        }
    }
}
