/*
 * Fills one game menu button through outside calls. The text setters copy strings into Text
 * fields, and the sprite setters pick from arrays set in the Inspector, falling back to the first
 * entry when an index is past the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnMenuItemSet : MonoBehaviour
{
    [Header("游戏名称")]
    [SerializeField]
    private Text Name;
    [Header("游戏状态是新游戏还是火爆等")]
    [SerializeField]
    private Image State;
    [Header("游戏的标签是休闲还是益智等")]
    [SerializeField]
    private Text Tag;
    [Header("游戏的描述")]
    [SerializeField]
    private Text Des;
    [Header("游戏的图标")]
    [SerializeField]
    private Image Icon;
    [Header("游戏所有状态是新游戏还是火爆等")]
    [SerializeField]
    private Sprite[] States;

    [Header("背景图片")]
    [SerializeField]
    private Sprite[] SpriteBackGround;

    public void SetName(string namne)
    {
        Name.text = namne;
    }
    public void SetState(int index)
    {
        // An index at or past the end shows States[0], and only an in-range index also enables the
        // State image. With three sprites, index 5 shows the first one and leaves the image's
        // visibility as it was.
        if (index < States.Length)
        {
            State.sprite = States[index];
            State.GetComponent<Image>().enabled = true;
        }
        else
        {
            State.sprite = States[0];
        }
    }
    public void SetBackGroundImage(int i)
    {
        if (i < SpriteBackGround.Length)
        {
            GetComponent<Image>().sprite = SpriteBackGround[i];
        }
        else
        {
            GetComponent<Image>().sprite = SpriteBackGround[0];
        }
    }
    public void SetTag(string tag)
    {
        Tag.text = tag;
    }
    public void SetDes(string des)
    {
        Des.text = des;
    }
    public void SetIcon(Sprite icon)
    {
        Icon.sprite = icon;
    }
}
