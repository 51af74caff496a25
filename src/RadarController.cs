/*
 * Draws a six-axis radar chart of gyro attributes, with a numeric label for each axis. OnInit
 * caches the PolygonImage and the six Text components once, then shows a default attribute.
 * UpdateRadar clamps each attribute into the min–max range and writes it as a fraction into the
 * polygon's edge weights. It then rewrites the labels. OnInit must run before UpdateRadar, because
 * both helpers dereference the cached components.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RadarController : MonoBehaviour
{
    private PolygonImage radarImage;

    private Text attactText;
    private Text defenceText;
    private Text qualityText;
    private Text balanceText;
    private Text speedText;
    private Text refinementText;

    int AttributeMinValue = 1;
    int AttributeMaxValue = 100;

    /// <summary>
    /// The lookups and maxValue apply only on the first call; a later OnInit with a different
    /// maxValue keeps the first one but still resets the chart.
    /// </summary>
    public void OnInit(int maxValue = 100)
    {
        if (radarImage == null)
        {
            AttributeMaxValue = maxValue;

            radarImage = transform.Find("Radar").GetComponent<PolygonImage>();
            attactText = transform.Find("Radar/Attact").GetComponent<Text>();
            defenceText = transform.Find("Radar/Defence").GetComponent<Text>();
            qualityText = transform.Find("Radar/Quality").GetComponent<Text>();
            balanceText = transform.Find("Radar/Balance").GetComponent<Text>();
            speedText = transform.Find("Radar/Speed").GetComponent<Text>();
            refinementText = transform.Find("Radar/Refinement").GetComponent<Text>();
        }


        UpdateRadar(new GyroAttribute());
    }

    /// <summary>
    /// A null attribute is logged and ignored, leaving the previous chart and labels in place.
    /// </summary>
    public void UpdateRadar(GyroAttribute attribute)
    {
        if (attribute == null)
        {
            Debug.LogError("传入的属性为空");
            return;
        }
        RadarAngleChange(attribute);
        RadarTextChangeIcon(attribute);
    }

    //雷达Angle变化
    private void RadarAngleChange(GyroAttribute attr)
    {
        // The lower bound of 1 keeps every weight above zero; with maxValue 30, an attack of 45
        // becomes 30 and weight 1.0, while 0 becomes 1 and weight about 0.033.
        float attack = Mathf.Clamp(attr.Attack, AttributeMinValue, AttributeMaxValue);
        float defence = Mathf.Clamp(attr.Defence, AttributeMinValue, AttributeMaxValue);
        float speed = Mathf.Clamp(attr.Speed, AttributeMinValue, AttributeMaxValue);
        float quality = Mathf.Clamp(attr.Quality, AttributeMinValue, AttributeMaxValue);
        float balance = Mathf.Clamp(attr.Balance, AttributeMinValue, AttributeMaxValue);
        float refinement = Mathf.Clamp(attr.Refinement, AttributeMinValue, AttributeMaxValue);

        // The list is edited in place and must hold at least six entries: attack 0, refinement 1,
        // speed 2, balance 3, quality 4, defence 5.
        List<float> weights = radarImage.edgeWeights.Weights;
        //攻击
        weights[0] = attack / AttributeMaxValue;
        //防御
        weights[5] = defence / AttributeMaxValue;
        //重量
        weights[4] = quality / AttributeMaxValue;
        //平衡
        weights[3] = balance / AttributeMaxValue;
        //速度
        weights[2] = speed / AttributeMaxValue;
        //精密
        weights[1] = refinement / AttributeMaxValue;
        //刷新
        radarImage.enabled = false;
        // Re-enabling the image makes it redraw with the edited weights.
        radarImage.enabled = true;
    }

    //雷达属性值变化
    private void RadarTextChange(GyroAttribute attr) {
        //刷新数字
        attactText.text = $"攻击 \n <color=#00ffff><b>{attr.Attack}</b></color>";
        defenceText.text = $"防御 \n <color=#00ffff><b>{attr.Defence}</b></color>";
        qualityText.text = $"重量 \n <color=#00ffff><b>{attr.Quality}</b></color>";
        balanceText.text = $"平衡 \n <color=#00ffff><b>{attr.Balance}</b></color>";
        speedText.text = $"速度 \n <color=#00ffff><b>{attr.Speed}</b></color>";
        refinementText.text = $"精度 \n <color=#00ffff><b>{attr.Refinement}</b></color>";
    }

    //雷达属性值变化
    private void RadarTextChangeIcon(GyroAttribute attr)
    {
        //刷新数字
        attactText.text = $"<color=#00ffff><b>{attr.Attack}</b></color>";
        defenceText.text = $"<color=#00ffff><b>{attr.Defence}</b></color>";
        qualityText.text = $"<color=#00ffff><b>{attr.Quality}</b></color>";
        balanceText.text = $"<color=#00ffff><b>{attr.Balance}</b></color>";
        speedText.text = $"<color=#00ffff><b>{attr.Speed}</b></color>";
        refinementText.text = $"<color=#00ffff><b>{attr.Refinement}</b></color>";
    }
}
