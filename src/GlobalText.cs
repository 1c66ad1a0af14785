/*
 * Holds the game's fixed Chinese UI text as static members: plain strings, format strings with
 * {0}, {1}… slots for string.Format, and getters that choose a variant on every read from
 * PGIAPManager.sharedInstance's MobileType or Declaration values. Many strings embed bracketed hex
 * colour markup such as [ffd200]…[-], where [-] closes the span, so placeholders and tags must
 * stay intact when text is edited. Two Color arrays give paired top and bottom name colours by
 * quality index. Getters cache nothing, so the shared IAP manager must exist whenever one of them
 * is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalText
{
    /// <summary>
    /// Maps a quest type key to its format text. Escape, Survive, Boss and Kill wrap the argument
    /// in words, while Defense, Money and Endless are a bare "{0}", so the caller's argument is
    /// shown unchanged. Reading the indexer with an unlisted key throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<string,string> QuestText = new Dictionary<string, string> {
        {"Escape", "前进{0}米!"},
        {"Survive", "存活{0}秒!"},
        {"Defense", "{0}"},
        {"Boss", "击杀{0}!"},
        {"Money", "{0}"},
        {"Endless", "{0}"},
        {"Kill", "击杀{0}只僵尸!"},
    };

    /// <summary>
    /// Gameplay hints in Chinese. The blank lines only group weapon advice, controls and tactics,
    /// and encouragement; they add no elements, so indices run straight through all entries.
    /// </summary>
    public static string[] TipsText = {
        "关卡又失败了？何不去武器商店购买新武器？",
        "机枪和步枪攻击Boss时能造成额外伤害！",
        "霰弹枪最适合用来攻击普通僵尸和大型的僵尸！",
		"木棒和刀能攻击范围内所有的僵尸，而且它们没有弹药的限制。",
        "火箭筒能造成范围性杀伤，并且能对大型的僵尸造成致命打击。",
        "激光枪可以通过弹射攻击多名敌人，而且能有效地减速敌人。",
        "狙击枪能对直线上所有敌人造成伤害，因此射击时请选好角度！",
        "为喜爱的武器升级吧！这能大幅提升它的战斗力。",
        "你有尝试新角色吗？那些属性和天赋俱佳的角色在战斗中有更大优势。",
        "更高品质的角色和武器在升级时能增加更多的战斗力！",
        "品质从低到高依次是：普通，优良，稀有，超凡，传奇！",
		"在逃离模式使用速度快的角色能更轻松地摆脱僵尸的包围。",
        "生命值和护甲越高，你在生存模式中越能存活下来。",

        "角色拥有不同的天赋技能和得意武器，活用它们来取得战斗优势吧！",
        "角色升级能提升属性和天赋技能的强度，还能使得意武器发生变化！",
        "按住攻击键可以连续攻击！",
        "同时按住摇杆和攻击键可以一边移动一边进行持续攻击！",
        "使用翻滚能突破敌人的包围！",
        "关键时刻召唤机甲变身，就能逆转局势！",
        "战斗并不意味着一直向前，一边后退一边攻击会让你更安全。",
        "试试把僵尸引到油桶边，然后打爆油桶！",
        "有些敌人正在做梦呢，请悄悄地走过去，别打扰它们。",
        "有些关卡的地面上会有箭头，它会指引你避开大部分僵尸。",
        "贪婪是原罪。关卡中有些金币是敌人的诱饵！",
        "有些时候你需要一直跑，千万别停下来。",
        "时刻关注着Boss的举动，以便躲开它们的技能。",

        "关卡失败并不可怕，可怕的是没有从中得到启示。",
        "被僵尸包围确实很糟糕，更糟糕的是，你毫不抵抗地就认输了。",
        "记得时常查看你的成就和每日任务，它们会给予你丰厚的奖励。",
        "不要因为游戏失败而不开心，出去散散心吧，一切都会好的。",
    };

    /// <summary>
    /// Twenty zone names at indices 0 to 19. The same name appears at index 9 and at index 15, so
    /// only the index tells those two zones apart.
    /// </summary>
    public static string[] warzones = {
        "狂风峡谷","暴风海域","异化丛林","幽暗地牢","荒芜之城","沉睡沼泽","永眠之原","诅咒沙漠","血色刑场","嗜血战场","僵尸乐园","荆棘丛林","北疆要塞","极寒领域","幽暗荒野","嗜血战场","恐怖平原","异变洞穴","烈焰沙丘","轮回工厂",
    };
    /// <summary>
    /// Zone name then number, joined by a middle dot and "区". For example, ("狂风峡谷", 3) gives
    /// "狂风峡谷·3区".
    /// </summary>
    public static string warzoneFormat = "{0}·{1}区";
    /// <summary>
    /// {0} is the chapter number and {1} the further unlock condition text.
    /// </summary>
    public static string UnlockWeaponTip = "解锁：第{0}章,{1}";
    /// <summary>
    /// {0} chapter and {1} stage inside yellow [ffe400] spans, then after a newline the cost {2}
    /// followed by a currency word {3}, such as GoldString or GemString below.
    /// </summary>
    public static string UnlockHeroTip = "解锁：第[ffe400]{0}[-]章,[ffe400]{1}[-]\n花费[ffe400]{2}{3}[-]立即获取!";
    public static string GoldString = "金币";
    public static string GemString = "钻石";
    
    /// <summary>
    /// The slots appear in reverse order in the text. {1} is the weapon name shown first and {0} is
    /// the bonus shown second, so arguments go bonus first, weapon second.
    /// </summary>
    public static string FavoriteWeaponText = "使用[00d2ff]{1}[-]时提高[ff5400]{0}[-]伤害";

    public static string DailyAwardsTitle = "第{0}天";
    public static string DialogTitleTip = "提示";
    public static string Purchase_Success = "购买成功";
    public static string Purchase_Fail = "购买失败";
    public static string Please_Try_Again = "真遗憾，您的购买失败了，何不再试一次？";
    /// <summary>
    /// Three variants by MobileType. With 3, the price {0} sits in a yellow span. With 100 the
    /// result is an empty string, and formatting that still gives an empty string. Any other value
    /// gives plain text. In every non-empty variant {0} is the price and {1} the gold amount.
    /// </summary>
    public static string Not_Enough_Golds {
        get {
            if(PGIAPManager.sharedInstance.MobileType == 3) {
                return "当前金币不足，是否花费 [ffff00]{0}[-] 元购买{1}金币?";
            } else if(PGIAPManager.sharedInstance.MobileType == 100) {
                return string.Empty;
            }
            return "当前金币不足，是否花费{0}元购买{1}金币?";
        }
    }
    /// <summary>
    /// Same MobileType branching as Not_Enough_Golds, worded for gems; {0} is the price and {1} the
    /// gem amount.
    /// </summary>
    public static string Not_Enough_Gems {
        get {
            if(PGIAPManager.sharedInstance.MobileType == 3) {
                return "当前钻石不足，是否花费 [ffff00]{0}[-] 元购买{1}钻石?";
            } else if(PGIAPManager.sharedInstance.MobileType == 100) {
                return string.Empty;
            }
            return "当前钻石不足，是否花费{0}元购买{1}钻石?";
        }
    }
    /// <summary>
    /// With MobileType 100 the currency sign comes first, otherwise "元" is appended. For example, 6
    /// gives "￥6" or "6元".
    /// </summary>
    public static string BuyPrice {
        get {
            if(PGIAPManager.sharedInstance.MobileType == 100) {
                return "￥{0}";
            }
            return "{0}元";
        }
    }
    public static string New_Hero_Selected = "新角色已使用！";
    public static string New_Weapon_Buy = "武器购买成功！快装备上吧！";
    public static string New_Weapon_Equiped = "新武器已装备！";
    public static string New_Weapon_Unlocked = "有新武器解锁，去商店看看吧!";
    public static string New_Hero_Unlocked = "有新角色解锁，去商店看看吧!";
    public static string Receive_Success = "领取成功";
    /// <summary>
    /// Discount count in tenths of the price; for example, 8 gives "8折".
    /// </summary>
    public static string BuyOffSet = "{0}折";
    public static string HeroFragmentName = "DNA";
    public static string WeaponFragmentName = "部件";
    public static string Congratulations_Success_Receive = "恭喜您成功领取";
    /// <summary>
    /// When Declaration is 1, the purchase word "购买" is swapped for neutral "确定". Any other value
    /// keeps "购买". The next four getters follow the same rule, each with its own alternative.
    /// </summary>
    public static string GouMaiQueding {
        get {
            if(PGIAPManager.sharedInstance.Declaration == 1) {
                return "确定";
            }
            return "购买";
        }
    }
    /// <summary>
    /// With Declaration 1 the label reads "升级", otherwise "购买".
    /// </summary>
    public static string GouMaiShengji {
        get {
            if(PGIAPManager.sharedInstance.Declaration == 1) {
                return "升级";
            }
            return "购买";
        }
    }
    /// <summary>
    /// With Declaration 1 the label reads "获得", otherwise "购买".
    /// </summary>
    public static string GouMai {
        get {
            if(PGIAPManager.sharedInstance.Declaration == 1) {
                return "获得";
            }
            return "购买";
        }
    }
    /// <summary>
    /// With Declaration 1 the label reads "立即领取", otherwise "立即购买".
    /// </summary>
    public static string LijiGouMai {
        get {
            if(PGIAPManager.sharedInstance.Declaration == 1) {
                return "立即领取";
            }
            return "立即购买";
        }
    }
    /// <summary>
    /// With Declaration 1 the label reads "一键满级", otherwise "购买满级".
    /// </summary>
    public static string OneKey {
        get {
            if(PGIAPManager.sharedInstance.Declaration == 1) {
                return "一键满级";
            }
            return "购买满级";
        }
    }
    public static string TJL = "幽灵模式";
    public static string DuiHuan = "兑换";
    public static string Huode = "获得";
    /// <summary>
    /// With Declaration 1 this returns mid grey (0.4 on each channel), otherwise opaque white.
    /// Channels are in the 0–1 range.
    /// </summary>
    public static Color TipColor {
        get {
            if(PGIAPManager.sharedInstance.Declaration == 1) {
                return new Color(0.4f,0.4f,0.4f,1);
            }
            return new Color(1,1,1,1);
        }
    }
    /// <summary>
    /// Same rule as TipColor with a slightly lighter grey, 0.44 on each channel.
    /// </summary>
    public static Color UpgradeColor {
        get {
            if(PGIAPManager.sharedInstance.Declaration == 1) {
                return new Color(0.44f,0.44f,0.44f,1);
            }
            return new Color(1,1,1,1);
        }
    }
    /// <summary>
    /// Same three-way MobileType choice as Not_Enough_Golds, with a single slot {0} for the price.
    /// </summary>
    public static string OneKeyText {
        get {
            if(PGIAPManager.sharedInstance.MobileType == 3) {
                return "一键满级仅需 [ffff00]{0}[-] 元，确认购买？";
            } else if(PGIAPManager.sharedInstance.MobileType == 100) {
                return string.Empty;
            }
            return "一键满级仅需{0}元，确认购买？";
        }
    }
    /// <summary>
    /// Same MobileType pattern, with one price slot.
    /// </summary>
    public static string XinshouText {
        get {
            if(PGIAPManager.sharedInstance.MobileType == 3) {
                return "新手礼包仅需 [ffff00]{0}[-] 元，确认购买？";
            } else if(PGIAPManager.sharedInstance.MobileType == 100) {
                return string.Empty;
            }
            return "新手礼包仅需{0}元，确认购买？";
        }
    }
    /// <summary>
    /// Same MobileType pattern, with one price slot.
    /// </summary>
    public static string ZhouMoText {
        get {
            if(PGIAPManager.sharedInstance.MobileType == 3) {
                return "周末限时礼包，机不可失不能错过，仅需 [ffff00]{0}[-] 元。";
            } else if(PGIAPManager.sharedInstance.MobileType == 100) {
                return string.Empty;
            }
            return "周末限时礼包，机不可失不能错过，仅需{0}元。";
        }
    }
    public static string TJLTips = "解锁条件：完成第一章";
    public static string DuiHuanError = "兑换码错误";
    /// <summary>
    /// {0} is the task name and {1}/{2} the progress. For example, ("任务", 3, 10) ends in "(3/10)".
    /// </summary>
    public static string TaskButtonContent = "【[ffff00]主线[-]】{0}({1}/{2})";
    /// <summary>
    /// Finished variant: the task name {0} is wrapped in a green [00cc00] span and followed by
    /// "完成", with no progress counts.
    /// </summary>
    public static string TaskButtonFinishedContent = "【[ffff00]主线[-]】[00cc00]{0}(完成)[-]";
    public static string PowerTips = "战斗力：{0}";
    public static string ShengJi = "升级";
    public static string LijiHuode = "立即获得";
    public static string LijiLingqu = "立即领取";
    public static string Lingqu = "领取";
    public static string YongYou = "已拥有";
    public static string GouJian = "构建";
    public static string Liji = "立即";
    public static string Queding = "确定";
    public static string LijiGouJian = "立即构建";
    public static string FREE = "免费";
    public static string Chouqu = "抽取";

    //--------FUSE-------
    public static string DNABuildText = "您还缺[ffd200]{0}[-]个DNA来构建角色\n您可以通过[ffd200]以下方式[-]获得";
    /// <summary>
    /// {0} chapter, {1} stage name, {2} difficulty.
    /// </summary>
    public static string DNABuildTJLText = "[幽灵模式][ffd200]第{0}章 {1}[-]难度{2}";
    public static string DNABuildMapText = "[关 卡][ffd200]第{0}章 {1}[-]";
    public static string DNABuildEndSlotText = "[ffd200]第{0}章 {1}[-]战后翻牌获得";
    public static string DNABuildSlotText = "[ffd200]抽奖[-]可获得";
    public static string DNABuildFullText = "您可以立即构建！";
    /// <summary>
    /// {0} is the gold amount given for spare DNA.
    /// </summary>
    public static string DNADUIHUAN = "是否将多余[ffd200]DNA[-]兑换为：[ffd200]{0}[-]金币";
    public static string WeaponBuildText = "需要获得[ffd200]部件[-]才能解锁武器\n您可以通过[ffd200]以下方式[-]获得";
    public static string TJLTitle = "第{0}章";
    public static string FragmentGET1 = "概率获得";
    public static string FragmentGET2 = "没有掉落";
    /// <summary>
    /// {0} is the number of stars required.
    /// </summary>
    public static string TJLLockTip = "解锁条件：收集[ffd200]{0}[-]颗星星";
    public static string TousuText1 = "官方客服电话：[ffd200]400-000-0000[-]";
    public static string TousuText2 = "官方客服QQ：[ffd200]1000000000[-]";
    public static string TousuText3 = "官方唯一投诉热线.";
    public static string TousuText4 = "[ffd200]7X24[-]小时为您服务！";
    /// <summary>
    /// The Target* strings each take one remaining amount in a yellow span; TargetTJL instead takes
    /// the thing to kill.
    /// </summary>
    public static string TargetKill = "还需消灭[ffd200]{0}[-]个僵尸";
    public static string TargetSurvive = "还需生存[ffd200]{0}[-]秒";
    public static string TargetEscape = "还需前进[ffd200]{0}[-]米";
    public static string TargetTJL = "击杀[ffd200]{0}[-]";
    public static string TargetBoss = "还需击杀[ffd200]{0}[-]个Boss";
    public static string Hero = "战士";
    public static string Weapon = "武器";
    public static string Mech = "机甲信息";
    public static string Rank = "排行榜";
    public static string Medal = "成就";
    public static string Gift = "礼包";
    public static string Slot = "幸运抽奖";
    //武器名称颜色(1-5):普通、优秀、稀有、超凡、传奇
    public static Color[] WeaponNameTopColor = new Color[]
    {new Color(255/255.0f,255/255.0f,255/255.0f), new Color(144/255.0f,255/255.0f,79/255.0f), 
        new Color(131/255.0f,255/255.0f,255/255.0f), new Color(255/255.0f,125/255.0f,235/255.0f),
        new Color(255/255.0f,254/255.0f,181/255.0f) };
    /// <summary>
    /// Pairs with WeaponNameTopColor at the same index, uses the same 0–255 over 255 scaling and
    /// has the same length of five, so both arrays must change together.
    /// </summary>
    public static Color[] WeaponNameBottomColor = new Color[]
    {new Color(86/255.0f,86/255.0f,86/255.0f), new Color(27/255.0f,191/255.0f,0/255.0f), 
        new Color(0/255.0f,60/255.0f,255/255.0f), new Color(108/255.0f,0/255.0f,255/255.0f), 
        new Color(255/255.0f,132/255.0f,0/255.0f)};

    /// <summary>
    /// Large pool of display names. Nothing in this class selects from it, so any caller has to
    /// keep its index within 0 to Length−1.
    /// </summary>
    public static string[] PlayerName = {
        "莫名的眼泪っ",
        "青春苍白如诗",
        "绚丽的烟火ㄟ",
        "最珍贵的回忆",
        "何时苏醒",
        "訡玍吥莣",
        "︶￣生命在继续",
        "︶ㄣ帶刺的女人",
        "︶活在迩心里",
        "[人善被狗欺]",
        "_____空巷",
        "﹏、愛妳oo‰",
        "﹏⌒隔岸觀火╯",
        "｛南鸢゜｝",
        "花落丨。水自流",
        "温瞳渐远≈",
        "『平凡的男人",
        "◆◇〃因僞愛伱",
        "ヾ其实我很害怕",
        "●生死轮回梦",
        "┌.情傷oо",
        "┌ゞ禍水〆",
        "╭花开蝴蝶落",
        "╰你的我的命脈",
        "╰你给的幸福",
        "╰始终在寻找",
        "╰妆花了素颜",
        "wǒ〃香烟℡﹏",
        "☆☆丶威尼斯",
        "〤谁、为谁心疼",
        "℡右邉→﹎de情",
        "℡左邉←﹎de嗳",
        "醉红颜",
        "悲催的残喘的笑",
        "こ浅沫记忆ζ",
        "ジ烟雨霓裳ベ",
        "爱妃接旨丶",
        "爱灬咱守护着",
        "僾沵的βèň疍丶",
        "安于现状的随遇゜",
        "把心酸当成笑话",
        "霸占沵旳精神╰",
        "白色曼陀羅華",
        "白衣折扇",
        "摆阔只为掩饰",
        "败给时光",
        "半瓶矿泉水",
        "薄荷少女暖夕夏",
        "北葵向暖〞",
        "彼岸丶花凋零",
        "彼丶岸『公主』",
        "彼丶岸『王子』",
        "错过了最爱",
        "不哭不闹不炫耀",
        "不能忽略你ㄣ",
        "放肆的梦",
        "不愿将就△",
        "灿烂的烟花ㄟ",
        "唱幸福的歌。",
        "沉鱼落雁",
        "抽つ着寂寞的烟",
        "丑到灵魂深处",
        "此人多半有病",
        "此生不换ヽ",
        "匆匆那年",
        "聪明反被聪明误",
        "黛眉浅淡ζ",
        "灯火阑珊一片景",
        "等╮皒回来",
        "地獄式，愛情",
        "丶提笔写忧伤",
        "蝶舞╰櫻婲落ペ",
        "丢了灵魂的芯",
        "独﹄妩二",
        "对镜梳妆忆惘然",
        "繁华沧桑",
        "繁华过后/.",
        "不過轉瞬即逝",
        "非非U╉out",
        "纷泪雨。",
        "风雨过后丶",
        "风伤依旧",
        "葑訫鎖愛",
        "乀音乐之子",
        "感情戏、没演技",
        "哥，一直很低调",
        "哥◆安徽神起",
        "哥比彩钻还炫",
        "古城i",
        "故往轻叹",
        "惯性。等待",
        "过往如烟",
        "還[卟起]",
        "红尘、繁华似锦",
        "呼吸乱了节奏",
        "花开﹑若相依",
        "花落、相思起",
        "换张沧桑的脸ヽ",
        "回首流年似水",
        "毁心葬情",
        "几次深情",
        "几斤情话",
        "坚持、这段情",
        "簡單愛情",
        "剑胆琴心",
        "江山如画",
        "美人如花",
        "街角〞哼情歌",
        "姐的温柔给过狗",
        "糾纏一世的情",
        "九夏微凉",
        "旧城旧景旧时光",
        "旧城不暖少年心",
        "旧可安",
        "旧人勿念",
        "旧时江南小城",
        "局外人〃",
        "君为红颜醉ヽ",
        "卡尺",
        "看不見的風景",
        "看你的若即若离",
        "空城旧梦薄荷凉",
        "空心、空回忆",
        "泪了丶累了",
        "泪颜葬相思",
        "冷月葬花",
        "凉薄少女泪倾城",
        "烈日追风",
        "灵魂已死去ゝ。",
        "凌波薇步",
        "琉璃梦忆",
        "罗纳尔哆啦A梦",
        "漫苌の等待",
        "一种创伤一种痛",
        "梦里梦到他梦她",
        "祢的葬礼",
        "喵了个咪",
        "可殉情不可践踏",
        "陌上烟雨",
        "莫名的，悲伤。",
        "墨城烟柳旧人殇",
        "暮色上浓妆ら",
        "那凡尘的忧伤",
        "男人/吥乖",
        "男人ヽ不屑一顾",
        "能否归途做我妻",
        "能滚尽量别用走",
        "我握不住的美",
        "你的模样我的心",
        "你快乐、就好",
        "你是我的命⌒",
        "买不到的奢华﹋",
        "心中的一首歌ゞ",
        "逆丶美丽的年华",
        "年少无知≈",
        "念迩成习",
        "宁负天下不负卿",
        "暖风",
        "暖心少年",
        "女亽花╮似梦",
        "排骨先生﹌",
        "陪你到世界终结",
        "Doom丶Soar",
        "起床困难户",
        "千羽ˋ＿幻＇",
        "前世的因",
        "浅默淡殇ヽ",
        "浅色·半夏",
        "浅瞳",
        "浅夏∫静候流年",
        "浅巷°墨漓",
        "浅巷墨漓°",
        "亲吻你的密唇",
        "琴断ら弦奈何",
        "青春的糜烂Ⅱ",
        "青灯古佛度流年",
        "夕夏残阳落幕",
        "情窦为谁开丶",
        "情深致命",
        "曲终何必人散",
        "人比烟花寂寞〆",
        "人生若如初梦",
        "人訫太拥挤",
        "吾用情至深",
        "傻傻dē發呆",
        "删除记忆",
        "深情似狗i",
        "陞香洇染",
        "笙歌歇尽人散去",
        "笙笙千离",
        "十里荒凉胭脂泪",
        "十梦九你╮",
        "十指绕心",
        "时光斑驳了容颜",
        "你的眉眼纤长",
        "时光深藏少年梦",
        "时光深存少年梦",
        "时光时光慢些吧",
        "始于初见",
        "始终在寻找",
        "似水流年っ",
        "拭呿の涙痕",
        "誓言只是失言",
        "守y句、誓言",
        "谁卑微了承诺",
        "谁卑微了誓言",
        "谁知俄爱迩╮",
        "说不清的纠缠",
        "太混乱的思绪",
        "太阳升出海平面",
        "桃之夭夭ぅ",
        "听不见的对白",
        "厛蕜傷菂歌",
        "往事随风",
        "微笑向暖",
        "为我而泣",
        "尾戒丶戒不掉",
        "我活得很纠结",
        "我已无力说爱",
        "与淑女水土不服",
        "无处安放的心绪",
        "细诉说的思念",
        "夏槿凉安",
        "夏日里的暖丶",
        "夏瞳ら",
        "弦已断丶有谁听",
        "萧兮〃",
        "笑看狗装逼",
        "卸不掉的盔甲",
        "心如止水",
        "幸福ヽ小男人",
        "烟花易冷ヽ",
        "烟燃烟灭つ",
        "燃尽对伱的思念",
        "言下薄笺",
        "阳光刺痛双眼※",
        "妖神丶千骨",
        "遥忘而立",
        "一个美丽的等候",
        "一缕阳光ご",
        "一念白描烟",
        "一腔孤勇",
        "一世浮沉",
        "一指风华流沙",
        "伊染年华泪蹒跚",
        "伊人莫相忘",
        "依恋、一棵草",
        "以真钞换贞操",
        "忆到失忆丶",
        "因为、狠爱你ゝ",
        "樱雨墨落﹏",
        "影伴人久ゝ",
        "庸俗的誓言っ",
        "忧郁的萨克斯",
        "游戏id名字",
        "多少爱可以等待。",
        "只适合怀念",
        "欲言、笑先现",
        "远远的望着你",
        "相待我爱的少年",
        "月夜浅吟〞",
        "怎能如此痴情。",
        "宅到发霉长蘑菇",
        "指環丶環不住",
        "指甲上的留白",
        "指甲上的烟熏",
        "挚爱♂今生℃",
        "智取其乳",
        "中★国灬尧帝",
        "终年不遇。",
        "紫廖渔歌",
        "紫烟轻娆",
        "走遍四方",
        "醉绾青丝蛊",
        "昨夜梦难留ァ",
        "左半边关怀↑",
        "㈠柕颉艋è",
        "堅守ヤ這份愛",
        "゜ー句誓言",
        "偂丗吥記",
        "︶￣灵魂已死去",
        "爱在迩心里︶",
        "戀妳oo‰",
        "水流丨花自落",
        "平凡的女人』",
        "◆◇因僞想伱",
        "ヾ其实我很坚强",
        "┌ゞ红颜〆",
        "花败蝴蝶飞╮",
        "╰你是我的溫暖",
        "wǒ〃火柴℡﹏",
        "谁、把谁当真",
        "娈丄沵的儍苽丶",
        "强制珎旳理想╰╮",
        "紅色曼珠沙華",
        "不要忽略我ㄟ",
        "演幸福的戏。",
        "至死不渝ヽ",
        "等╮伱回来",
        "天堂式，愛情",
        "丶落笔映惆怅",
        "丢了芯的灵魂",
        "丶便是晴天",
        "惯性。依赖",
        "給[卟起]",
        "流年、跌碎容颜",
        "心跳乱了节奏",
        "花落﹑莫相离",
        "再看年华如风",
        "续写、那段爱",
        "簡單幸福",
        "糾纏一世的愛",
        "彼时满城花开、",
        "局内人〃",
        "红颜为君泪ヽ",
        "看你的忽近忽远",
        "尸体已埋葬ゝ。",
        "菰獨の垨堠",
        "无知的，依赖。",
        "那红尘的悲伤",
        "你幸福、就行",
        "你是我的脉⌒",
        "侽亽毒╮刺骨",
        "我赵日天不服",
        "糖醋小姐﹌",
        "今生的果",
        "亲舔你的耳垂",
        "情窦为我开丶",
        "剧众何必人离",
        "流年似水っ",
        "拭呿の涙氺",
        "守y份、期待",
        "俄爱迩谁知╮",
        "道不明的暧昧",
        "太模糊的记忆",
        "夕阳跌落海岸线、",
        "看不见的未来",
        "思念一倩的一切",
        "一倩安好",
        "看啈冨菂戲",
        "为谁而泣",
        "无疾而终的青春",
        "淡想起的往事",
        "冬日里的寒丶",
        "成熟ヽ小女人",
        "依然微笑看你※",
        "一段苍老年华",
        "单恋、一朵花",
        "所以、狠在乎ゝ",
        "有多少爱能重来。",
        "欲语、泪先流",
        "静静的陪着你",
        "怎能如此滥情。",
        "今生♀挚爱℃",
        "今夜难有梦ァ",
        "右半边呵护↓",
        "保守ヤ這份愛↙",
        "吃饭睡觉打蛋蛋",
        "゜ー句謊言",
        "愤怒的贱成",
    };
    /// <summary>
    /// A second, separate pool of 39 strings. Its indices are independent of PlayerName; the
    /// missing trailing comma after the last entry changes nothing.
    /// </summary>
    public static string[] PlayerName2 = {
        "喜当托",
        "我是天下第一",
        "本服我最吊",
        "十七连胜上王者",
        "在下叶良辰",
        "楼下是我孙子",
        "笑摸楼上狗头",
        "楼下梁非凡",
        "策划他爹",
        "一百种方法杀你",
        "楼上我认做他爹",
        "我舅舅在暴雪",
        "我叫表哥打你呦",
        "刁近千",
        "国服第一德莱文",
        "魂斗罗一命通关",
        "拳皇单手无限连",
        "↑千年杀↑",
        "最强王者",
        "鼬神不败",
        "这游戏太简单",
        "我是土豪怪我喽",
        "女人太多我太累",
        "百撕不得骑姐",
        "我为何这么叼",
        "我爱权志龙",
        "EXO是傻逼",
        "掏粪男孩爱掏粪",
        "王俊凯最帅",
        "我有五道杠",
        "在座的都是煞笔",
        "朝阳区群众",
        "河南人偷井盖",
        "上海土豪在此",
        "琅琊高手榜第一",
        "反正就是比你叼",
        "长得帅真开心",
        "逼傻是念来过倒",
        "愚蠢的地球人"

    };
}
