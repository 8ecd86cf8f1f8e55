/*
 * Holds the fixed option lists as static properties that are initialised once, the first time the
 * class is used, and every page reads the same instances. Each property has only a getter, but it
 * returns a List<T>, so a caller that inserts or removes items changes that list for every other
 * page that reads it. A page that wants an extra entry of its own has to work on a copy to leave
 * the others unchanged.
 */
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace RewardsApp.Models
{
    /// <summary>
    /// Fixed option lists shared by the search, publish and home pages: bounty categories, trade
    /// types, sort keys and the region table behind the two-column location pickers.
    /// </summary>
    [Preserve(AllMembers = true)]
    public static class SharedResources
    {
        /// <summary>
        /// Bounty category codes in display order. Constants.BountyType_None ("all") is left out:
        /// a new bounty must have a real category, and SearchViewModel inserts "all" itself.
        /// </summary>
        public static List<string> BountyTypes { get; } = new List<string>
        {
            Constants.BountyType_Lostings,
            Constants.BountyType_Companion,
            Constants.BountyType_FindPeople,
            Constants.BountyType_Convenience,
            Constants.BountyType_HomeService,
            Constants.BountyType_Express,
            Constants.BountyType_Tasks,
            Constants.BountyType_Transport
        };

        /// <summary>
        /// Trade type codes. Constants.TradeType_None ("all") is left out; SearchViewModel inserts
        /// it itself.
        /// </summary>
        public static List<string> TradeTypes { get; } = new List<string>
        {
            Constants.TradeType_Free,
            Constants.TradeType_Managed
        };

        /// <summary>
        /// Sort keys offered to the user. Constants.SortBy_CreateTime is not listed here because
        /// SearchViewModel inserts it itself.
        /// </summary>
        public static List<string> SortingRules { get; } = new List<string>
        {
            Constants.SortBy_Amount,
            Constants.SortBy_EndTime,
            Constants.SortBy_Popularity,
            Constants.SortBy_TargetMany
        };

        /// <summary>
        /// Region table for the location pickers: first column the provinces, second column the
        /// cities of the chosen province. The first entry, "中国", means no region restriction.
        /// Each province's Cities list starts with the province name itself, so picking it twice
        /// selects the whole province. Every string is a key of Resources.ChinaLocation, which
        /// supplies the displayed name. Keep them as string literals: the pickers compare selected
        /// items by reference, which only works because literals are interned.
        /// </summary>
        public static List<Area> Locations { get; } = new List<Area>
        {
            new Area
            {
                // Ids run from 0 here to 34 at the last entry, rising by one in list order, so an
                // area's Id equals its index in Locations: the entry with Id 5 is Locations[5]. An
                // area inserted mid-list breaks that match for every area after it unless their
                // Ids are shifted as well.
                Id = 0, Province = "中国", Cities = new List<string>
                {
                    "中国"
                }
            },
            new Area
            {
                Id = 1, Province = "北京", Cities = new List<string>
                {
                    "北京", "东城区", "西城区", "朝阳区", "丰台区", "石景山区", "海淀区",
                    "门头沟区", "房山区", "通州区", "顺义区", "昌平区", "大兴区", "怀柔区",
                    "平谷区", "密云区", "延庆区"
                }
            },
            new Area
            {
                Id = 2, Province = "天津", Cities = new List<string>
                {
                    "天津", "和平区", "河东区", "河西区", "南开区", "河北区", "红桥区", "东丽区",
                    "西青区", "津南区", "北辰区", "武清区", "宝坻区", "滨海新区", "宁河区",
                    "静海区", "蓟州区"
                }
            },
            new Area
            {
                Id = 3, Province = "上海", Cities = new List<string>
                {
                    "上海", "黄浦区", "徐汇区", "长宁区", "静安区", "普陀区", "虹口区", "杨浦区",
                    "闵行区", "宝山区", "嘉定区", "浦东新区", "金山区", "松江区", "青浦区",
                    "奉贤区", "崇明区"
                }
            },
            new Area
            {
                Id = 4, Province = "重庆", Cities = new List<string>
                {
                    "重庆", "万州区", "涪陵区", "渝中区", "大渡口区", "江北区", "沙坪坝区",
                    "九龙坡区", "南岸区", "北碚区", "綦江区", "大足区", "渝北区", "巴南区",
                    "黔江区", "长寿区", "江津区", "合川区", "永川区", "南川区", "璧山区", "铜梁区",
                    "潼南区", "荣昌区", "开州区", "梁平县", "武隆县", "城口县", "丰都县", "垫江县",
                    "忠县", "云阳县", "奉节县", "巫山县", "巫溪县", "石柱土家族自治县",
                    "秀山土家族苗族自治县", "酉阳土家族苗族自治县", "彭水苗族土家族自治县"
                }
            },
            new Area
            {
                Id = 5, Province = "河北", Cities = new List<string>
                {
                    "河北", "石家庄市", "唐山市", "秦皇岛市", "邯郸市", "邢台市", "保定市",
                    "张家口市", "承德市", "沧州市", "廊坊市", "衡水市"
                }
            },
            new Area
            {
                Id = 6, Province = "山西", Cities = new List<string>
                {
                    "山西", "太原市", "大同市", "阳泉市", "长治市", "晋城市", "朔州市", "晋中市",
                    "运城市", "忻州市", "临汾市", "吕梁市"
                }
            },
            new Area
            {
                Id = 7, Province = "内蒙古", Cities = new List<string>
                {
                    "内蒙古", "呼和浩特市", "包头市", "乌海市", "赤峰市", "通辽市", "鄂尔多斯市",
                    "呼伦贝尔市", "巴彦淖尔市", "乌兰察布市", "兴安盟", "锡林郭勒盟", "阿拉善盟"
                }
            },
            new Area
            {
                Id = 8, Province = "辽宁", Cities = new List<string>
                {
                    "辽宁", "沈阳市", "大连市", "鞍山市", "抚顺市", "本溪市", "丹东市", "锦州市",
                    "营口市", "阜新市", "辽阳市", "盘锦市", "铁岭市", "朝阳市", "葫芦岛市"
                }
            },
            new Area
            {
                Id = 9, Province = "吉林", Cities = new List<string>
                {
                    "吉林", "长春市", "吉林市", "四平市", "辽源市", "通化市", "白山市", "松原市",
                    "白城市", "延边朝鲜族自治州"
                }
            },
            new Area
            {
                Id = 10, Province = "黑龙江", Cities = new List<string>
                {
                    "黑龙江", "哈尔滨市", "齐齐哈尔市", "鸡西市", "鹤岗市", "双鸭山市", "大庆市",
                    "伊春市", "佳木斯市", "七台河市", "牡丹江市", "黑河市", "绥化市", "大兴安岭地区"
                }
            },
            new Area
            {
                Id = 11, Province = "江苏", Cities = new List<string>
                {
                    "江苏", "南京市", "无锡市", "徐州市", "常州市", "苏州市", "南通市", "连云港市",
                    "淮安市", "盐城市", "扬州市", "镇江市", "泰州市", "宿迁市"
                }
            },
            new Area
            {
                Id = 12, Province = "浙江", Cities = new List<string>
                {
                    "浙江", "杭州市", "宁波市", "温州市", "嘉兴市", "湖州市", "绍兴市", "金华市",
                    "衢州市", "舟山市", "台州市", "丽水市"
                }
            },
            new Area
            {
                Id = 13, Province = "安徽", Cities = new List<string>
                {
                    "安徽", "合肥市", "芜湖市", "蚌埠市", "淮南市", "马鞍山市", "淮北市", "铜陵市",
                    "安庆市", "黄山市", "滁州市", "阜阳市", "宿州市", "六安市", "亳州市", "池州市",
                    "宣城市"
                }
            },
            new Area
            {
                Id = 14, Province = "福建", Cities = new List<string>
                {
                    "福建", "福州市", "厦门市", "莆田市", "三明市", "泉州市", "漳州市", "南平市",
                    "龙岩市", "宁德市"
                }
            },
            new Area
            {
                Id = 15, Province = "江西", Cities = new List<string>
                {
                    "江西", "南昌市", "景德镇市", "萍乡市", "九江市", "新余市", "鹰潭市", "赣州市",
                    "吉安市", "宜春市", "抚州市", "上饶市"
                }
            },
            new Area
            {
                Id = 16, Province = "山东", Cities = new List<string>
                {
                    "山东", "济南市", "青岛市", "淄博市", "枣庄市", "东营市", "烟台市", "潍坊市",
                    "济宁市", "泰安市", "威海市", "日照市", "莱芜市", "临沂市", "德州市", "聊城市",
                    "滨州市", "菏泽市"
                }
            },
            new Area
            {
                Id = 17, Province = "河南", Cities = new List<string>
                {
                    "河南", "郑州市", "开封市", "洛阳市", "平顶山市", "安阳市", "鹤壁市", "新乡市",
                    "焦作市", "濮阳市", "许昌市", "漯河市", "三门峡市", "南阳市", "商丘市",
                    "信阳市", "周口市", "驻马店市", "济源市"
                }
            },
            new Area
            {
                Id = 18, Province = "湖北", Cities = new List<string>
                {
                    "湖北", "武汉市", "黄石市", "十堰市", "宜昌市", "襄阳市", "鄂州市", "荆门市",
                    "孝感市", "荆州市", "黄冈市", "咸宁市", "随州市", "恩施土家族苗族自治州",
                    "仙桃市", "潜江市", "天门市", "神农架林区"
                }
            },
            new Area
            {
                Id = 19, Province = "湖南", Cities = new List<string>
                {
                    "湖南", "长沙市", "株洲市", "湘潭市", "衡阳市", "邵阳市", "岳阳市", "常德市",
                    "张家界市", "益阳市", "郴州市", "永州市", "怀化市", "娄底市",
                    "湘西土家族苗族自治州"
                }
            },
            new Area
            {
                Id = 20, Province = "广东", Cities = new List<string>
                {
                    "广东", "广州市", "韶关市", "深圳市", "珠海市", "汕头市", "佛山市", "江门市",
                    "湛江市", "茂名市", "肇庆市", "惠州市", "梅州市", "汕尾市", "河源市", "阳江市",
                    "清远市", "东莞市", "中山市", "潮州市", "揭阳市", "云浮市"
                }
            },
            new Area
            {
                Id = 21, Province = "广西", Cities = new List<string>
                {
                    "广西", "南宁市", "柳州市", "桂林市", "梧州市", "北海市", "防城港市", "钦州市",
                    "贵港市", "玉林市", "百色市", "贺州市", "河池市", "来宾市", "崇左市"
                }
            },
            new Area
            {
                Id = 22, Province = "海南", Cities = new List<string>
                {
                    "海南", "海口市", "三亚市", "三沙市", "儋州市", "五指山市", "琼海市", "文昌市",
                    "万宁市", "东方市", "定安县", "屯昌县", "澄迈县", "临高县", "白沙黎族自治县",
                    "昌江黎族自治县", "乐东黎族自治县", "陵水黎族自治县", "保亭黎族苗族自治县",
                    "琼中黎族苗族自治县"
                }
            },
            new Area
            {
                Id = 23, Province = "四川", Cities = new List<string>
                {
                    "四川", "成都市", "自贡市", "攀枝花市", "泸州市", "德阳市", "绵阳市", "广元市",
                    "遂宁市", "内江市", "乐山市", "南充市", "眉山市", "宜宾市", "广安市", "达州市",
                    "雅安市", "巴中市", "资阳市", "阿坝藏族羌族自治州", "甘孜藏族自治州",
                    "凉山彝族自治州"
                }
            },
            new Area
            {
                Id = 24, Province = "贵州", Cities = new List<string>
                {
                    "贵州", "贵阳市", "六盘水市", "遵义市", "安顺市", "毕节市", "铜仁市",
                    "黔西南布依族苗族自治州", "黔东南苗族侗族自治州", "黔南布依族苗族自治州"
                }
            },
            new Area
            {
                Id = 25, Province = "云南", Cities = new List<string>
                {
                    "云南", "昆明市", "曲靖市", "玉溪市", "保山市", "昭通市", "丽江市", "普洱市",
                    "临沧市", "楚雄彝族自治州", "红河哈尼族彝族自治州", "文山壮族苗族自治州",
                    "西双版纳傣族自治州", "大理白族自治州", "德宏傣族景颇族自治州",
                    "怒江傈僳族自治州", "迪庆藏族自治州"
                }
            },
            new Area
            {
                Id = 26, Province = "西藏", Cities = new List<string>
                {
                    "西藏", "拉萨市", "日喀则市", "昌都市", "林芝市", "山南市", "那曲地区",
                    "阿里地区"
                }
            },
            new Area
            {
                Id = 27, Province = "陕西", Cities = new List<string>
                {
                    "陕西", "西安市", "铜川市", "宝鸡市", "咸阳市", "渭南市", "延安市", "汉中市",
                    "榆林市", "安康市", "商洛市"
                }
            },
            new Area
            {
                Id = 28, Province = "甘肃", Cities = new List<string>
                {
                    "甘肃", "兰州市", "嘉峪关市", "金昌市", "白银市", "天水市", "武威市", "张掖市",
                    "平凉市", "酒泉市", "庆阳市", "定西市", "陇南市", "临夏回族自治州",
                    "甘南藏族自治州"
                }
            },
            new Area
            {
                Id = 29, Province = "青海", Cities = new List<string>
                {
                    "青海", "西宁市", "海东市", "海北藏族自治州", "黄南藏族自治州",
                    "海南藏族自治州", "果洛藏族自治州", "玉树藏族自治州", "海西蒙古族藏族自治州"
                }
            },
            new Area
            {
                Id = 30, Province = "宁夏", Cities = new List<string>
                {
                    "宁夏", "银川市", "石嘴山市", "吴忠市", "固原市", "中卫市"
                }
            },
            new Area
            {
                Id = 31, Province = "新疆", Cities = new List<string>
                {
                    "新疆", "乌鲁木齐市", "克拉玛依市", "吐鲁番市", "哈密市", "昌吉回族自治州",
                    "博尔塔拉蒙古自治州", "巴音郭楞蒙古自治州", "阿克苏地区",
                    "克孜勒苏柯尔克孜自治州", "喀什地区", "和田地区", "伊犁哈萨克自治州",
                    "塔城地区", "阿勒泰地区", "石河子市", "阿拉尔市", "图木舒克市", "五家渠市",
                    "北屯市", "铁门关市", "双河市", "可克达拉市", "昆玉市"
                }
            },
            new Area
            {
                Id = 32, Province = "台湾", Cities = new List<string>
                {
                    "台湾", "台北市", "新北市", "桃园市", "台中市", "台南市", "高雄市", "基隆市",
                    "新竹市", "嘉义市", "新竹县", "苗栗县", "彰化县", "南投县", "云林县", "嘉义县",
                    "屏东县", "宜兰县", "花莲县", "台东县", "澎湖县", "金门县", "连江县",
                    "中国属钓鱼岛"
                }
            },
            new Area
            {
                Id = 33, Province = "香港", Cities = new List<string>
                {
                    "香港", "中西区", "湾仔区", "东区", "南区", "油尖旺区", "深水埗区", "九龙城区",
                    "黄大仙区", "观塘区", "荃湾区", "屯门区", "元朗区", "北区", "大埔区", "西贡区",
                    "沙田区", "葵青区", "离岛区"
                }
            },
            new Area
            {
                Id = 34, Province = "澳门", Cities = new List<string>
                {
                    "澳门", "花地玛堂区", "花王堂区", "望德堂区", "大堂区", "风顺堂区", "嘉模堂区",
                    "路凼填海区", "圣方济各堂区"
                }
            }
        };
    }
}
