/*
 * The small types the Turkey scripts share: enums of boosters, bricks, animations, effects, skins,
 * modes, scenes and gem sources; the scene command; the saved game; the present; level targets;
 * message kinds; and Every, a periodic trigger.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Turkey
{
    public enum BoosterName { BlowingBrick = 1, CleanColor = 2, CleanBoard = 3 }

    public enum BrickTypeEnum { Normal, Blowing, Empty, Present }

    public enum AnimTypeEnum { BoosterBlowing, BoosterCleanBoard, BoosterCleanColor, BoosterSmashBlocks, DestroyRow, HighlightRow, IdleAnim, WinkAnim, ShamanDestroy, WaitType }

    public enum EffectTypeEnum { RowDestroy, RowHighlight, CFXM_ElectricGroundBlowing }

    public enum ItweenCommand { MoveBy, FadeTo, ColorTo, ShakePosition, ScaleTo, ScaleBy, ShakeRotation, PunchPosition, PunchRotation, PunchScale, ValueTo }

    public enum SkinBoosterIconType { NORMAL, DISABLED, SUNNY, GLOW }

    public enum SkinSFX_Type { ROW_DESTROY, MONSTER_EAT }

    public enum SkinSprite_Type { MONSTER_ARM, MONSTER_BOTTOM_TEETH, MONSTER_EAR, MONSTER_LEG, MONSTER_LIP, MONSTER_MOUTH, MONSTER_OUTLINE, MONSTER_TOP_TEETH }

    public enum GameModeEnum { Normal, Timed }

    public enum SceneCommandEnum { None, LoadHomeScene, LoadGameSingle, LoadChallengeHome, LoadGameChallenge, LoadSettings, LoadLevelChallenge }

    public enum GemSinkSources { Booster }

    public enum GemEarnedSources { BonusBlock, RankUpReward, DailyReward, PresentBlock }

    public enum PresentObjectType { Gems, Booster }

    /// <summary>One queued board animation or booster.</summary>
    public interface IAnim
    {
        void ExecuteAnimation();
    }

    /// <summary>Base of the booster animations; they are made with new and queued in AnimManager.</summary>
    public class AnimBoosterBase : MonoBehaviour
    {
        public GameObject TargetBrickGameObject;
    }

    /// <summary>A character skin: its prefabs, sprites, sounds and booster texts.</summary>
    public interface Skin
    {
        GameObject GetGameObject();
        Transform GetRowDestroyEffect();
        GameObject GetRowHighlightEffect();
        Transform GetBlowingBrick(int size);
        Transform GetPresentBrick(int size);
        Transform GetColoredBrick(int color, int size);
        List<List<Transform>> GetColoredBrickList();
        Sprite GetEyeSprite(bool lookUp, int color, int size, BrickTypeEnum type, int eye);
        Sprite GetBoosterIcon(BoosterName type, SkinBoosterIconType iconType);
        Transform GetBoosterPrefab(BoosterName type);
        Sprite GetBoosterSpriteCleanColor(int color);
        string GetSFX(SkinSFX_Type type);
        Sprite GetSprite(SkinSprite_Type type);
        string GetBoosterName(BoosterName type);
        string GetBoosterDesc(BoosterName type);
        string GetBoosterTip(BoosterName type);
    }

    /// <summary>What the level loader is to load next.</summary>
    public class SceneCommand
    {
        public SceneCommandEnum Command;

        public SceneCommand(SceneCommandEnum command)
        {
            Command = command;
        }
    }

    /// <summary>The game in progress as saved to a file.</summary>
    [Serializable]
    public class GameInProgress
    {
        public int[,] boardMatrix;
        public int BrickIdCounter;
        public Dictionary<string, BrickFeatureSerializable> CurrentLevelBrickFeatureList;
        public int CurrentLevelNo;
        public int CurrentScore;
        public int RevivalsUsedInThisGame;
        public PresentObject presentObject;
    }

    /// <summary>A present: gems or a booster.</summary>
    [Serializable]
    public class PresentObject
    {
        public PresentObjectType PresentObjectType;
        public BoosterName? BoosterType;
        public int GemAmount;
    }

    [XmlType(TypeName = "TargetItem")]
    public class TargetItem
    {
        [XmlAttribute]
        public int ColorId { get; set; }

        [XmlAttribute]
        public int TargetScore { get; set; }
    }

    [XmlType(TypeName = "TargetBundle")]
    public class TargetBundle
    {
    }

    /// <summary>The kinds of message the image dialog shows.</summary>
    public static class MessageType
    {
        public const string Blowing = "Blowing";
        public const string Collector = "Collector";
        public const string Smasher = "Smasher";
        public const string Bonus = "Bonus";
    }

    /// <summary>
    /// A periodic trigger: IsTriggered reads true once each time the interval has passed (and
    /// starts the next interval); setting it true makes the next read true.
    /// </summary>
    public class Every
    {
        private readonly float interval;
        private float last;
        private bool forced;

        public Every(float seconds)
        {
            interval = seconds;
            last = Time.time;
        }

        public bool IsTriggered
        {
            get
            {
                if (forced || Time.time - last >= interval)
                {
                    forced = false;
                    last = Time.time;
                    return true;
                }
                return false;
            }
            set { forced = value; }
        }
    }
}
