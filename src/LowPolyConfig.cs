/*
 * Holds the shared tuning values for the puzzle screen (design-resolution sizes, bottom-bar and
 * banner heights, timings, a save-path prefix and UI colors), which other classes read as static
 * members.
 */
using UnityEngine;

public class LowPolyConfig
{
    /// <summary>
    /// This is a squared threshold, so it equals a distance of 64 units (64 × 64 = 4096) and can be
    /// compared with squared distances without taking a square root.
    /// </summary>
    public const int POLY_MATCH_SQUAREDISTANCE = 4096;                  //吸附匹配的最小距离（平方）
    public const float FULL_IMAGE_SCALE_MAX = 3f;                       //全图的最大缩放
    public const float DESIGN_SCREEN_WIDTH = 1024f;                     //设计分辨率的宽
    public const float DESIGN_SCREEN_HEIGHT = 1820f;                    //设计分辨率的高
    public const float DESIGN_SCREEN_WIDTH_HALF = 512f;                 //设计分辨率的半宽
    public const float DESIGN_SCREEN_HEIGHT_HALF = 910f;                //设计分辨率的半高
    public const float BANNER_PIXEL_LENGTH = 140f;                      //banner的高度
    public const float GAME_BOTTOM_HEIGHT = 240f;                       //游戏底部的高度
    /// <summary>
    /// Equals GAME_BOTTOM_HEIGHT plus BANNER_PIXEL_LENGTH (240 + 140 = 380); each half value below
    /// is its matching height divided by two.
    /// </summary>
    public const float GAME_BOTTOM_HEIGHT_BANNER = 380f;                //游戏底部的高度（含banner）
    public const float GAME_BOTTOM_HEIGHT_HALF = 120f;                  //游戏底部的半高
    public const float GAME_BOTTOM_HEIGHT_HALF_BANNER = 190f;           //游戏底部的半高（含banner）
    public const float GAME_BOTTOM_BANNER_HEIGHT_IPHNOEX = 85.5f;       //iPhoneX底部banner的高度
    public const float PIECE_MOVE_DURATION = 0.05f;                     //碎片移动的时长

    /// <summary>
    /// These are static rather than const, so they can be reassigned at run time. 1209600000 ms is
    /// 14 days' worth of DAY_MILLSECOND.
    /// </summary>
    public static long SUBSCRIPTION_VALID_MILLISCEOND = 1209600000L;    //订阅的有效时长（毫秒）
    public static int DAY_SECOND = 86400;                               //一天的秒数
    public static long DAY_MILLSECOND = 86400000L;                      //一天的毫秒数
    public static int TEXTURE_SAVE_WIDTH = 1024;                        //纹理保存的大小【GetFinishTexture的宽度
    /// <summary>
    /// Evaluated once, when the type's static fields are initialized, and joined with a file-name
    /// prefix.
    /// </summary>
    public static string GAME_PICTURE_PROGRESS_PATH = Application.persistentDataPath + "/LowPolyPic_";    //【LoadTextureFromFile

    public static Color TEXT_NORMAL_COLOR = new Color(179f / 255, 179f / 255, 179f / 255, 1.0f);        //普通文本的颜色
    public static Color TEXT_HIGHLIGHT_COLOR_0 = new Color(42f / 255, 102f / 255, 148 / 255f, 1.0f);    //突出文本的颜色
    /// <summary>
    /// Holds the same values as TEXT_HIGHLIGHT_COLOR_0.
    /// </summary>
    public static Color TEXT_HIGHLIGHT_COLOR_1 = new Color(42f / 255, 102f / 255, 148 / 255f, 1.0f);    //渐变文本的颜色
    public static long SINGLEPIECE_TIPS_INTERIVAL = 5000;                                                   //散落Piece的提示间隔时间
    public static Color NGUI_COLOR_BLACK_ALPHA0 = new Color(0.004f, 0.004f, 0.004f, 0f);                    //完全不显示的颜色
    public static Color NGUI_COLOR_BLACK_ALPHA1 = new Color(0.004f, 0.004f, 0.004f, 1f);                    //完全显示的颜色
}
