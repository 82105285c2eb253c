using System;
// 自动生成，请不要随意改动

namespace TELRELIN
{
	namespace Network
	{
		/// <summary>
		/// Each member is a numeric tag that client and servers put on a message to identify it, so
		/// a value must equal the one the other side uses. Renumbering or reusing a value breaks
		/// any peer built with the old table. The underlying type is uint, so values run from 0 to
		/// 4294967295 and some exceed int.MaxValue, for example DB_ITEM_DATA at 4099615666. Code
		/// that casts these to int gets negative numbers.
		/// </summary>
		public enum ProtocolID : uint
		{
			/// <summary>
			/// The values are not sequential, so nothing may rely on ordering, ranges or arithmetic
			/// between members. Adding an ID means picking a value that no other member already
			/// has. C# accepts two members with the same value, and Enum.GetName or ToString would
			/// then be ambiguous.
			/// </summary>
			Pong=	1340247096,	// Pong
			/// <summary>
			/// The prefixes mark direction: C2M is client to map server, M2C is map server to
			/// client, C2A and A2C are between client and the A server, and M2A and A2M are between
			/// the two servers. A handler keyed on the wrong direction's ID never fires, because a
			/// request and its reply always have different values.
			/// </summary>
			C2M_MapLogin=	3068671256,	// 地图登录请求
			M2C_MapLogin=	476245189,	// 地图登录回应
			/// <summary>
			/// DB_ and M2C_DB_ entries tag stored records that are sent as data rather than as
			/// request and reply pairs.
			/// </summary>
			PlayerDBData=	1055769155,	// 玩家DB数据
			DB_EXPLORE_DATA=	1118142186,	// 探索DB数据
			DB_EXPLOREMAP_DATA=	404073917,	// 探索地图DB数据
			DB_TREASURE_DATA=	419681316,	// 探索事件完成数据
			DB_NOTIFY_DATA=	2096829349,	// 事件DB数据
			DB_HERO_DATA=	3845937239,	// 英雄数据传输
			DB_WORLDBOSS_DATA=	761790715,	// 世界BOSS实体数据
			DB_ITEM_DATA=	4099615666,	// 物品数据
			DB_SHOP_DATA=	258510226,	// 商城DB数据
			DB_ACCOUNTVALUE_DATA=	3224619969,	// 账号权限数据
			C2M_GetItemShop=	2779210991,	// 获取商城列表
			M2C_GetItemShop=	2356104881,	// 返回商城列表
			C2M_BuyItemShop=	898502395,	// 购买商城物品
			M2C_BuyItemShop=	2762451102,	// 返回购买结果
			C2M_BuyMoney=	2610263278,	// 购买钻石协议
			M2C_BuyMoney=	1654926943,	// 返回购买信息
			C2M_UpdateBirthDate=	3645449834,	// 设置生日
			M2C_UpdateBirthDate=	410231369,	// 返回生日是否设置成功
			M2C_DB_MAIL_DATA=	3102537145,	// 发送邮件DB数据
			M2C_SelfData=	1153910839,	// 自己的数据
			C2M_Reconnect=	2901241750,	// 重新连接
			M2C_ReloadBase=	4075307003,	// 新手重连
			M2C_Reload=	3580576554,	// 网络重连
			M2C_Reconnect=	1702312979,	// 重连状态
			/// <summary>
			/// LOGCMD_ entries tag log records. LOGCMD_SYSMSG carries the same comment text as
			/// LOGCMD_ACTION but has its own value, so the two remain separate kinds.
			/// </summary>
			LOGCMD_CHAT=	7515375,	// 聊天记录
			LOGCMD_ITEM=	2469245178,	// 物品记录
			LOGCMD_ACTION=	3203437919,	// 行为记录
			LOGCMD_SYSMSG=	3905663299,	// 行为记录
			/// <summary>
			/// The text in parentheses names the direction as AS to M, which is the reverse of the
			/// M2A prefix; A2M_PlayerAuth below shows the same reversal. Go by the member name and
			/// the value, not the comment.
			/// </summary>
			M2A_PlayerAuth=	4225407237,	// U9发货认证(AS to M)
			A2M_PlayerAuth=	1803932238,	// U9发货认证(M to AS)
			C2M_PlayerMail=	2522512511,	// 获取邮件
			M2C_PlayerMail=	1522270584,	// 返回获取邮件
			/// <summary>
			/// Personal and broadcast mail sent from the A side use separate IDs, and C2M_SendMail,
			/// M2A_SendMail, A2M_SendMail and M2C_SendMail each have their own value. A relayed
			/// mail therefore changes ID at every hop.
			/// </summary>
			A2M_BackendSendMail=	1448890623,	// 给个人发送邮件
			A2M_BackendSendAllMail=	2381235637,	// 教全部发送邮件
			C2M_SendMail=	1332960665,	// 给个人发送邮件
			M2A_SendMail=	440364723,	// 给个人发送邮件
			A2M_SendMail=	269498816,	// 给个人发送邮件
			M2C_SendMail=	1154454479,	// 返回发送邮件
			C2M_ReadMail=	1077042265,	// 读取邮件
			M2C_ReadMail=	2830120320,	// 返回读取结果
			C2M_DelMail=	1511423285,	// 删除邮件
			M2C_DelMail=	3328028500,	// 返回删除邮件结果
			C2M_GetMailAward=	68777419,	// 获取附件
			M2C_GetMailAward=	2540794092,	// 返回领取附件结果
			/// <summary>
			/// CMD_Disconnect and ProtocolToClient have no direction prefix, so their direction
			/// cannot be read from the name.
			/// </summary>
			CMD_Disconnect=	4133306212,	// 连接失败
			ProtocolToClient=	3192411846,	// 客户端协议
			C2A_NotifyToken=	616241637,	// 通知授权服务器Token(Client To AuthServer)
			M2A_Notify=	3739959157,	// 全局信息
			M2A_DelNotify=	3316925326,	// 删除全局信息
			C2A_Login=	1803924137,	// 账号登录
			A2C_EntryWorld=	2945466496,	// 进入世界
			C2M_RequestSelfData=	886472037,	// 请求自己的数据
			M2C_Resources=	1489873265,	// 资源信息
			M2C_Note=	3117355911,	// 通知
			M2C_IabNote=	3167652143,	// 不再提示IAB
			A2C_Note=	2890571760,	// 通知
			C2M_SellHeros=	4210826383,	// 卖英雄
			M2C_SellHeros=	802548628,	// 返回卖英雄结果
			C2M_MomoHerohead=	3604902908,	// 魔魔的英雄头像
			M2C_MomoHerohead=	1767479440,	// 返回魔魔的英雄头像
			C2M_GiftToHero=	3866820222,	// 赠送礼物给英雄
			M2C_GiftToHero=	3291728884,	// 返回赠送礼物结果
			C2M_SendOpenBox=	1380866593,	// 开启宝箱
			M2C_SendOpenBox=	2844986935,	// 返回开启宝箱结果
			C2M_UseItem=	3675672201,	// 使用道具
			M2C_UseItem=	2125504093,	// 返回使用道具订啊看
			C2M_SellItem=	2643658185,	// 出售道具
			M2C_SellItem=	314780069,	// 返回出售道具
			C2M_HeroUpByItem=	2968952430,	// 使用道具提升英雄
			M2C_HeroUpByItem=	1232379297,	// 返回使用道具提升英雄结果
			C2M_CombineHero=	2465468979,	// 合并英雄
			M2C_CombineHero=	2295582816,	// 返回合并英雄结果
			/// <summary>
			/// C2M_PeculiarityChange has no M2C_ counterpart in this table, so a client must not
			/// wait for a matching reply ID.
			/// </summary>
			C2M_PeculiarityChange=	191097703,	// 洗英雄
			C2M_RankUpHero=	3544381836,	// 英雄进阶
			M2C_RankUpHero=	4067635360,	// 返回英雄进阶结果
			M2C_Heros=	4044878414,	// 英雄信息
			M2C_Items=	1704138968,	// 物品信息
			/// <summary>
			/// C2M_RaidBattle has no M2C_ counterpart here either.
			/// </summary>
			C2M_RaidBattle=	423220136,	// 横扫
			C2M_CreateBattle=	62835964,	// 创建战斗
			M2C_CreateBattle=	2216422189,	// 创建战斗
			DB_PVP_DATA=	1385094683,	// 玩家PVP数据
			DB_PVP_RECORD=	3079819671,	// 玩家PVP挑战纪录
			/// <summary>
			/// PVP requests run a four-step chain: C2M, then M2A, then A2M, then M2C. Each step
			/// needs its own ID registered on the side that receives it.
			/// </summary>
			C2M_PVPCreateBattle=	556767656,	// 战斗PVP请求
			M2C_PVPCreateBattle=	2945308556,	// 战斗PVP回应
			M2A_PVPCreateBattle=	69262631,	// 战斗PVP回应
			A2M_PVPCreateBattle=	3405698452,	// 战斗PVP回应
			C2M_PVPBattleResult=	1840377211,	// PVP战斗结果
			M2C_PVPBattleResult=	1389584520,	// PVP战斗
			M2A_PVPBattleResult=	74447141,	// PVP战斗
			A2M_PVPBattleResult=	718232909,	// PVP战斗
			C2M_GetPVPRecord=	2294751455,	// PVP战报
			M2C_GetPVPRecord=	2338570600,	// PVP战报
			M2A_GetPVPRecord=	3646817992,	// PVP战报
			A2M_GetPVPRecord=	2929262566,	// PVP战报
			A2M_UpdataPVPRecord=	2212366929,	// 推送最新战报
			C2M_GetSelfPVP=	4248552852,	// PVP信息
			M2A_GetSelfPVP=	2403599055,	// PVP信息
			M2C_GetSelfPVP=	2849646554,	// PVP信息
			A2M_GetSelfPVP=	2706746944,	// PVP信息
			C2M_PVPSaveTeam=	2320526561,	// PVP保存阵型
			M2C_PVPSaveTeam=	2545733461,	// PVP保存阵型
			M2A_PVPSaveTeam=	3059689460,	// PVP保存阵型
			A2M_PVPSaveTeam=	3550989843,	// PVP保存阵型
			C2M_GetRivals=	587939591,	// 竞争对手
			M2A_GetRivals=	469800447,	// 竞争对手
			A2M_GetRivals=	3248586498,	// 竞争对手
			M2C_GetRivals=	3442969675,	// 竞争对手
			/// <summary>
			/// This group has no A2M_ entry, unlike the other PVP groups.
			/// </summary>
			C2M_PVPTimeResult=	3431560656,	// PVP购买次数
			M2C_PVPTimeResult=	1636139608,	// PVP购买次数
			M2A_PVPTimeResult=	719211318,	// PVP购买次数
			C2M_PVPBuySomething=	892764384,	// PVP商店购买
			M2C_PVPBuySomething=	1725187825,	// PVP商店购买
			C2M_GetDailyActivityAward=	954336637,	// 领取每日活动宝物
			M2C_GetDailyActivityAward=	523541085,	// 返回领取每日活动宝物
			M2C_UpdataDailyActivity=	2251723610,	// 返回每日活动宝物得到的当前数量
			M2A_AddWorldBossTimes=	1365165671,	// 世界Boss增加战斗次数
			M2C_AddWorldBossTimes=	312424201,	// 返回世界Boss战斗次数
			M2A_AddWorldBossScore=	3688759312,	// 世界Boss增加积分
			C2M_UpdateWorldBoss=	3459722234,	// 更新世界BOSS
			M2A_UpdateWorldBoss=	1456761857,	// 更新世界BOSS
			A2M_UpdateWorldBoss=	2656854390,	// 更新世界BOSS
			M2C_UpdateWorldBoss=	2429105045,	// 更新世界BOSS
			C2M_GetWorldBossRank=	1041901598,	// 获取世界BOSS排行榜
			M2A_GetWorldBossRank=	1740585771,	// 获取世界BOSS排行榜
			A2M_GetWorldBossRank=	3971571753,	// 获取世界BOSS排行榜
			M2C_GetWorldBossRank=	3478699523,	// 获取世界BOSS排行榜
			C2M_GetWorldBossAward=	1184403590,	// 领取世界击杀BOSS排行奖励
			M2C_GetWorldBossAward=	1126887351,	// 领取世界击杀BOSS排行奖励
			C2M_WorldBossResume=	1738009001,	// 随机战复生
			M2C_WorldBossResume=	3825813078,	// 随机战复生
			M2C_CreateTutorialBattle=	799772426,	// 新手引导第一次战斗
			M2C_CreateTutorialBattle2=	1035147326,	// 新手引导第二次战斗
			M2C_CreateTutorialBattle3=	2481706313,	// 新手引导第三次战斗
			M2C_BattleResult=	1712227258,	// 战斗结果
			M2C_BattleFinish=	3552048766,	// 战斗结束
			M2C_DB_GOVERNMENT_DATA=	1048841378,	// 关卡挑战数据
			C2M_ProduceContinueCode=	3381660838,	// 产生接力码
			M2C_ProduceContinueCode=	2628054135,	// 返回接力码
			C2A_InputContinueCode=	1636674214,	// 输入接力码
			A2C_InputContinueCode=	462136321,	// 返回输入接力码结果
			C2A_CheckContinueCode=	3780552554,	// 检测接力码
			A2C_CheckContinueCode=	3568051039,	// 检测结果
			A2M_DelCharacter=	2168686296,	// 删除该账号下角色
			C2M_Government=	1313079234,	// 发送挑战关卡请求
			M2C_Government=	2259774134,	// 返回挑战关卡结果
			C2M_UpdateGovernment=	1186272131,	// 更新关卡挑战
			C2M_FriendIDSearch=	3289836915,	// 读取FriendID查找信息
			M2C_FriendIDSearch=	2534780301,	// 返回FriendID查找信息
			M2A_FriendIDSearch=	625971940,	// 返回FriendID查找信息
			A2M_FriendIDSearch=	286074088,	// 返回FriendID查找信息
			C2M_AddFriendApply=	995492924,	// FriendID申请加好友
			M2C_AddFriendApply=	2941474495,	// FriendID申请加好友返回信息
			M2A_AddFriendApply=	2002920484,	// ID头像名字
			A2M_AddFriendApply=	1158566260,	// ID头像名字
			M2C_DB_FRIEND_DATA=	572560315,	// 好友数据
			C2M_LockFriend=	1009764843,	// 对好友操作
			M2C_LockFriend=	3025616580,	// 返回好友结果
			M2C_DB_CHECKFRIEND_DATA=	3910762751,	// 好友验证申请数据
			C2M_GetCheckFriend=	2002362336,	// 获取验证申请列表
			M2C_GetCheckFriend=	290628498,	// 返回验证申请请求
			C2M_CheckAdd=	625465417,	// 请求通过验证通过
			M2C_CheckAdd=	3341343634,	// 返回通过结果
			M2A_CheckAdd=	2809403097,	// 添加好友到记录
			A2M_CheckAdd=	1205089615,	// 添加好友到记录
			C2M_GetFriend=	3616783290,	// 获取好友申请 
			M2C_GetFriend=	753004865,	// 返回好友列表
			C2M_SendEnergy=	3596662900,	// 发送好友精力
			M2C_SendEnergy=	1163325679,	// 返回可发送好友精力信息
			M2A_SendEnergy=	3738960362,	// 发送对方id
			A2M_SendEnergy=	2840415918,	// 发送对方id
			C2M_ReciveEnergy=	3001248625,	// 领取好友精力
			M2C_ReciveEnergy=	3781547199,	// 返回领取精力
			M2A_ReciveEnergy=	2711337150,	// 返回剩余次数
			C2M_DelFriend=	1782612376,	// 删除好友
			M2C_DelFriend=	2882561786,	// 返回删除
			M2A_DelFriend=	22754265,	// 服务器间删除好友
			A2M_DelFriend=	944274600,	// 服务器间删除好友
			C2M_UpdateFriendNumber=	436152513,	// 更新好友列表人数
			M2C_UPdateFriendNumber=	3960865044,	// 好友列表上限
			M2C_DB_AWARD_DATA=	997643167,	// 抽卡数据
			C2M_GetDrawInfo=	2435944290,	// 获取抽卡信息
			M2C_GetDrawInfo=	492585722,	// 返回抽卡信息
			/// <summary>
			/// C2M_DrawCard and C2M_TutorialDraw both list M2C_DrawCard as the only draw reply
			/// here, so a reply handler cannot tell from the ID which request produced it.
			/// </summary>
			C2M_DrawCard=	3989298492,	// 使用水晶求购
			C2M_TutorialDraw=	1235567729,	// 使用免费水晶抽卡
			M2C_DrawCard=	2786371196,	// 返回抽卡信息
			C2M_EnergyResume=	2594552821,	// 精力恢复
			M2C_EnergyResume=	3869938658,	// 返回精力恢复
			C2M_ExploreResume=	3783486671,	// 探索队列恢复
			M2C_ExploreResume=	1470095016,	// 返回探索队列恢复结果
			C2M_FenceExpand=	1319666888,	// 扩展英雄栏位
			M2C_FenceExpand=	3099362424,	// 返回栏位扩展结果
			C2M_ItemExpand=	2543689597,	// 扩展道具栏位
			M2C_ItemExpand=	3820302255,	// 返回栏位扩展结果
			/// <summary>
			/// The comment repeats the hero slot text, but the name points to friend slots. Go by
			/// the name.
			/// </summary>
			C2M_FriendExpand=	2780418228,	// 扩展英雄栏位
			M2C_FriendExpand=	2877642364,	// 返回栏位扩展结果
			C2A_CreateCharacter=	544475458,	// 创建角色请求
			A2C_CreateCharacter=	1947531600,	// 创建角色回应
			C2A_NameRepeat=	2682561068,	// 检测名字重复请求
			A2C_NameRepeat=	2370212374,	// 检测名字重复返回
			C2M_Team=	1508233305,	// 保存阵型
			M2C_Team=	3775881995,	// 保存阵型结果
			M2A_Team=	3288192329,	// 保存PVP阵型
			A2M_Team=	4020193008,	// 保存PVP阵型
			/// <summary>
			/// C2M_ClearTeam has no M2C_ counterpart in this table.
			/// </summary>
			C2M_ClearTeam=	3633916884,	// 横扫后清阵型
			C2M_RequestMate=	496308012,	// 请求英雄的情谊
			DB_MATE_DATA=	909228890,	// DB情谊信息
			M2C_RequestMate=	1157827218,	// 返回请求情谊信息
			A2C_NoAccount=	1492687562,	// 账号不存在
			/// <summary>
			/// C2M_NothingToDo and M2C_NothingToDo are ordinary IDs with their own values, and
			/// nothing in the enum reserves a zero or no-op value. A default(ProtocolID) of 0
			/// matches no member.
			/// </summary>
			C2M_NothingToDo=	1700620989,	// 什么都不做
			M2C_NothingToDo=	4254891989,	// 什么都不做
			C2M_GetAward=	2512730958,	// 获取活动奖励
			M2C_GetAward=	1366537605,	// 返回活动奖励结果
			C2M_SaveAward=	3070105479,	// 兑换奖励请求
			M2C_SaveAward=	121260941,	// 兑换奖励结果
			M2A_SaveAward=	1071955487,	// 全服奖队列未满发奖
			C2M_FastGet=	4049680412,	// 快速获取请求
			M2C_FastGet=	4042243577,	// 快速获取回应
			M2A_DelActivitySoloAward=	2003499216,	// 删除可领取次数
			C2M_LockHero=	1345412057,	// 锁定英雄
			M2C_LockHero=	3912409003,	// 返回锁定英雄结果
			DB_ACTIVITY_DATA=	2978871432,	// 活动DB数据
			C2M_GetActivity=	3861444398,	// 请求活动信息
			M2C_GetActivity=	4124365240,	// 返回活动信息
			M2C_ACTIVITYLOG_DATA=	1920143744,	// 服务器间活动记录信息
			M2A_SaveActivityLog=	3037216077,	// 保存日志记录
			DB_ACTIVITYAWARD_DATA=	2547694416,	// 服务器间活动记录信息
			M2A_GetActivityAward=	3750404972,	// 服务器间活动记录获取请求
			C2M_PointRecord=	2509229415,	// 兑换码奖池
			M2C_PointRecord=	650976634,	// 返回兑换码记录奖池
			C2M_AwardRecord=	558330303,	// 全服奖池
			/// <summary>
			/// The spelling of M2C_AwardReocrd is part of the identifier. Renaming it breaks every
			/// reference by name, even though the value stays the same.
			/// </summary>
			M2C_AwardReocrd=	2263072477,	// 返回全服奖池
			DB_RANK_DATA=	3819082587,	// 玩家排行数据
			C2M_GetRank=	1426208426,	// 玩家排行数据请求
			M2A_GetRank=	3293066925,	// 玩家排行数据请求
			A2M_GetRank=	1157188156,	// 玩家排行数据请求
			M2C_GetRank=	186054980,	// 玩家排行数据返回
			C2M_FinishTutorial=	3369153316,	// 设置完成新手引导
			M2C_FinishTutorial=	211128659,	// 返回设置完成新手引导结果
			M2A_DecPointsLog=	391911623,	// 记录扣点消息
			M2A_OnlineCount=	2545600457,	// 发送在线数据
			A2M_UpdataActivity=	4145538353,	// 更新是否显示活动
			A2M_BackendDeleteData=	217528338,	// 删除数据
			A2M_UpdataActivityAward=	1447209211,	// 更新活动奖品个数
			A2M_UpdataDrawUp=	3570702017,	// 更新抽卡装备脚
			C2M_AccountLock=	1060495042,	// 账号锁
			M2A_AccountLock=	2031031123,	// 账号锁
			A2M_AccountLock=	1910553889,	// 账号锁
			M2C_AccountLock=	3340541546,	// 账号锁返回
			C2M_MKCheck=	2696362327,	// 检测密钥
			M2C_MKCheck=	1557796636,	// 返回密钥检测结果
			DB_VItem_DATA=	3463257242,	// 赝品信息
			C2M_GetVItemForCardNo=	2900233306,	// 获取赝品信息
			M2A_GetVItemForCardNo=	3995152961,	// 获取赝品信息
			A2M_GetVItemForCardNo=	2783217630,	// 获取赝品信息
			M2C_GetVItemForCardNo=	3345573823,	// 获取赝品信息
			C2M_GetNotifyData=	1435487655,	// 获取Notify信息
			M2C_GetNotifyData=	2728336857,	// 返回Notify信息
			M2C_DB_GUILD_DATA=	3827105347,	// 工会数据
			M2C_DB_GUILDMEMBER_DATA=	3334047392,	// 工会成员数据
			M2C_DB_GUILDAPPLY_DATA=	449479176,	// 工会申请数据
			M2C_DB_GUILDMSG_DATA=	588256156,	// 工会留言数据
			C2M_SelfMember=	533605823,	// 请求我的工会数据
			M2A_SelfMember=	3719831007,	// 返回我的工会数据
			A2M_SelfMember=	2467468383,	// 返回我的工会数据
			M2C_SelfMember=	2358289664,	// 返回我的工会数据
			C2M_GetGuild=	3943944197,	// 工会列表请求
			M2A_GetGuild=	589091062,	// 工会列表请求
			A2M_GetGuild=	1740787989,	// 工会列表请求
			M2C_GetGuild=	731811919,	// 工会列表
			C2M_SelfGuildInfo=	214238150,	// 请求我的工会详细
			M2A_SelfGuildInfo=	1149502321,	// 工会跨服数据
			A2M_SelfGuildInfo=	3267419878,	// 工会跨服数据
			M2C_SelfGuildInfo=	1060025156,	// 工会跨服数据
			C2M_GoToGuild=	3872707829,	// 申请加入
			M2A_GoToGuild=	4201635163,	// 申请加入
			A2M_GoToGuild=	671050464,	// 申请加入
			M2C_GoToGuild=	2697717401,	// 申请加入结果
			C2M_CreateGuild=	906990026,	// 创建工会
			M2A_CreateGuild=	2923956410,	// 创建工会
			A2M_CreateGuild=	3994920308,	// 创建工会
			M2C_CreateGuild=	937464660,	// 创建工会
			C2M_GuildContribution=	3219843453,	// 工会捐献
			M2A_GuildContribution=	1321226766,	// 工会捐献
			A2M_GuildContribution=	1903596256,	// 工会捐献
			M2C_GuildContribution=	2408366750,	// 工会捐献
			C2M_GuildApply=	2534593666,	// 工会申请加入
			M2A_GuildApply=	3689816456,	// 工会申请加入
			A2M_GuildApply=	2448917057,	// 工会申请加入
			M2C_GuildApply=	616418043,	// 工会申请加入
			C2M_CancelApply=	2412850279,	// 取消加入申请
			M2A_CancelApply=	193022916,	// 取消加入申请
			A2M_CancelApply=	1826479593,	// 取消加入申请
			M2C_CancelApply=	1620042155,	// 取消加入申请结果
			C2M_GuildLeave=	2168898889,	// 工会申请离开
			M2A_GuildLeave=	673797974,	// 工会申请离开
			A2M_GuildLeave=	1314424715,	// 工会申请离开
			M2C_GuildLeave=	2655147494,	// 工会申请离开结果
			C2M_GuildDelete=	3118477684,	// 解散工会
			M2A_GuildDelete=	315073390,	// 解散工会
			A2M_GuildDelete=	2368887722,	// 解散工会
			M2C_GuildDelete=	33484922,	// 解散工会结果
			/// <summary>
			/// Some server-to-server updates, such as M2A_UpdateMemberData and M2A_SaveMember, have
			/// no reply ID.
			/// </summary>
			M2A_UpdateMemberData=	1688032088,	// Member数据更新
			C2M_EditGuildIntro=	2876838317,	// 更新工会简介
			M2A_EditGuildIntro=	1591197041,	// 更新工会简介
			A2M_EditGuildIntro=	2110046972,	// 更新工会简介
			M2C_EditGuildIntro=	2416175381,	// 更新工会简介结果
			C2M_GuildApplyCheck=	2701702458,	// 检查工会申请数
			M2A_GuildApplyCheck=	2837978997,	// 检查工会申请数
			A2M_GuildApplyCheck=	3708635432,	// 检查工会申请数
			M2C_GuildApplyCheck=	3441905749,	// 检查工会申请结果
			C2M_DelMember=	1076725905,	// 踢出工会
			M2A_DelMember=	4181881840,	// 踢出工会
			A2M_DelMember=	2118889046,	// 踢出工会
			M2C_DelMember=	1815168170,	// 踢出工会结果
			C2M_GetGuildBoss=	3498192368,	// 返回工会boss列表
			M2A_GetGuildBoss=	750998765,	// 返回工会boss列表
			A2M_GetGuildBoss=	864267917,	// 返回工会boss列表
			M2C_GetGuildBoss=	2390878036,	// 返回工会boss列表
			C2M_CreateGuildBoss=	2611730963,	// 创建工会Boss
			M2A_CreateGuildBoss=	2730309645,	// 创建工会Boss
			A2M_CreateGuildBoss=	2623973429,	// 创建工会Boss
			M2C_CreateGuildBoss=	233118492,	// 创建Boss结果
			M2A_UpdateGuildBoss=	3708114889,	// 更新Boss数据
			A2M_GuildBossBattleFinish=	3183290794,	// 战斗结束后更新Boss
			M2C_GuildBossBattleFinish=	1077808178,	// 战斗结束后Boss数据返回
			C2M_GuildBossResume=	3644996641,	// 工会Boss复活
			M2A_GuildBossResume=	241207568,	// 工会Boss复活
			A2M_GuildBossResume=	352842965,	// 工会Boss复活
			/// <summary>
			/// Guild boss groups follow the C2M, M2A, A2M, M2C chain, but A2M_GuildBossBattleFinish
			/// and M2C_GuildBossBattleFinish have no C2M_ or M2A_ step here.
			/// </summary>
			M2C_GuildBossResume=	1708352490,	// 工会BossResume
			C2M_CreateGuildBossByPoint=	3697686970,	// 工会Boss游戏币挑战
			M2A_CreateGuildBossByPoint=	890314526,	// 工会Boss游戏币挑战
			A2M_CreateGuildBossByPoint=	1930214960,	// 工会Boss游戏币挑战
			M2C_CreateGuildBossByPoint=	1234410496,	// 工会Boss游戏币挑战结果
			/// <summary>
			/// C2M_BuyGuildShop has no M2C_ reply listed.
			/// </summary>
			C2M_BuyGuildShop=	2473271724,	// 工会商店购买
			M2A_BuyGuildShop=	2999643214,	// 工会商店购买
			A2M_BuyGuildShop=	1086939928,	// 工会商店购买
			C2M_GetMember=	43944467,	// 工会成员信息
			M2A_GetMember=	2593627169,	// 工会成员信息
			A2M_GetMember=	3240836335,	// 工会成员信息
			M2C_GetMember=	1583458810,	// 工会成员信息结果
			C2M_GetApply=	3298666864,	// 工会申请信息
			M2A_GetApply=	2478807303,	// 工会申请信息
			A2M_GetApply=	1938644692,	// 工会申请信息
			M2C_GetApply=	2327681838,	// 工会申请结果
			C2M_MemberTypeSet=	1550856126,	// 修改职员设置
			M2A_MemberTypeSet=	3847566040,	// 修改职员设置
			A2M_MemberTypeSet=	2851130722,	// 修改职员设置
			M2C_MemberTypeSet=	3562506583,	// 修改职员设置结果
			C2M_MemberEditTitle=	4040253151,	// 修改职员称谓
			M2A_MemberEditTitle=	418999501,	// 修改职员称谓
			A2M_MemberEditTitle=	3815490075,	// 修改职员称谓
			M2C_MemberEditTitle=	3809489936,	// 修改职员称谓结果
			C2M_PostGuildMsg=	3623488604,	// 发送工会留言
			M2A_PostGuildMsg=	1932999598,	// 发送工会留言
			A2M_PostGuildMsg=	2929487838,	// 发送工会留言
			M2C_PostGuildMsg=	4285701092,	// 发送工会留言结果
			C2M_GetGuildMsg=	4255382130,	// 获取工会留言记录
			M2A_GetGuildMsg=	4154257926,	// 获取工会留言记录
			A2M_GetGuildMsg=	719846987,	// 获取工会留言记录
			M2C_GetGuildMsg=	3613664944,	// 获取工会留言记录结果
			C2M_DelMsg=	1508399997,	// 删除留言
			M2A_DelMsg=	2398701731,	// 删除留言
			A2M_DelMsg=	1593481880,	// 删除留言
			M2C_DelMsg=	3834713975,	// 删除留言
			C2M_GuildLevelUp=	2530986586,	// 工会升级
			M2A_GuildLevelUp=	3414935781,	// 工会升级
			A2M_GuildLevelUp=	1297974752,	// 工会升级
			M2C_GuildLevelUp=	3029740819,	// 工会升级结果
			M2A_SaveMember=	4200552776,	// 保存Member
			C2M_MasterChange=	2011195223,	// 请求会长转让
			M2A_MasterChange=	2807563254,	// 向AS请求会长转让
			A2M_MasterChange=	4091383128,	// Map系统返回AS请求
			M2C_MasterChange=	2691170174,	// Map返回客户端请求
			DB_HEROBOOK_DATA=	834893326,	// 英雄精力值DB数据
			DB_POINT_RECORD=	1868648612,	// 玩家兑换码记录DB数据
			DB_AWARD_RECORD=	65995153,	// 玩家全服奖记录DB数据
			C2M_MONTHLOGIN=	124331549,	// 月签到
			M2C_MONTHLOGIN=	3194874475,	// 月签到
			/// <summary>
			/// M2C_GettAdventurerBookBonus keeps its spelling as the identifier. The request and
			/// reply names differ in more than the prefix, so they cannot be paired by string
			/// replacement.
			/// </summary>
			C2M_GetAdventurerBookBonus=	3662585556,	// 全部英雄签到
			M2C_GettAdventurerBookBonus=	3379546453,	// 全部英雄签到结果
			C2M_RequestInitAdventurerBook=	3142219891,	// 返回英雄图鉴信息
			M2C_UpdateAdventurerBook=	840562023,	// 英雄图鉴更新信息
			C2M_HeroExplore=	1217223188,	// 英雄探索
			M2C_HeroExplore=	3068977021,	// 英雄探索
			C2M_GetExploreResult=	748057080,	// 获取探索结果
			/// <summary>
			/// C2M_AddExplore shares its comment with C2M_GetExploreResult but has a distinct
			/// value.
			/// </summary>
			C2M_AddExplore=	3516454213,	// 获取探索结果
			M2C_GetExploreResult=	2400548564,	// 返回获取探索结果
			C2M_GetExploreTreasure=	499295729,	// 探索事件完成
			M2C_GetExploreTreasure=	667509836,	// 返回探索事件完成
			/// <summary>
			/// C2M_ExploreCancel and C2M_BattleResult have no M2C_ counterparts here. Battle
			/// results reach the client through M2C_BattleResult, which is listed earlier.
			/// </summary>
			C2M_ExploreCancel=	3684165252,	// 取消探索
			C2M_BattleResult=	3989311228,	// 战斗结果
			C2M_BattleReborn=	365661114,	// 战斗中复活
			M2C_BattleReborn=	3711683682,	// 战斗中复活结果
			C2M_ModifyFlag=	3586143514,	// 更改标志位
			M2C_ModifyFlag=	929545728,	// 更改标志位结果
			C2M_InAppBilling=	1934675368,	// IAP游戏币购买
			M2C_InAppBilling=	3125614162,	// IAPBill结果
			/// <summary>
			/// C2M_InAppPurchase has no reply ID of its own.
			/// </summary>
			C2M_InAppPurchase=	2904310766,	// IAP结果
			C2M_UpdateMessage=	1794607769,	// Message
			M2C_UpdateMessage=	223527341,	// Message
			C2M_GetEventVItem=	3477381829,	// 获取活动物品
			M2C_UpdatePoint=	301229647,	// 点数更新
			A2M_UpdatePoint=	1129784376,	// 点数更新
			C2M_RequestPoint=	3233104075,	// 请求点数
			M2A_Login=	2273684703,	// 角色登录
			A2M_Login=	2643837440,	// 角色登录
			A2M_DisconnectClient=	3189523152,	// 与客户端断开通知
			A2M_Note=	710307914,	// 通知消息
			A2M_ReloadGovernment=	4224324198,	// 重载关卡
			A2M_ReloadActivity=	3156327567,	// 重载活动
			A2M_ReloadActivityAndGovernment=	4082728666,	// 重载活动和关卡
			A2M_ReloadSetting=	391167694,	// 重新加载全局设定
			A2M_ReloadShop=	1013296999,	// 重载商店
			A2M_ReloadServerValue=	3407337433,	// 修改服务器进入权限
			A2M_ServerSwitchChange=	2098131880,	// 后台设置开启/关闭服务器
			A2M_DailyReset=	3197012405,	// 玩家每日重置
			M2A_RequestCommonVitem=	4075933559,	// 周期赝品判断请求
			A2M_RequestCommonVitem=	323213162,	// 周期赝品判断请求
			SamplePlayerData=	2886730382,	// 角色数据
			C2M_MyPlatform=	2926639195,	// 玩家平台信息
			C2M_UseFragmentItem=	1137629941,	// 合成装备材料道具
			M2C_UseFragmentItem=	4231526809,	// 返回装备合成材料道具
			DB_LIMITPOINT_DATA=	2886684131,	// 玩家限时活动赠点记录数据
			/// <summary>
			/// Version holds a hash value rather than a message kind. Changing the value affects
			/// whatever compares it across peers.
			/// </summary>
			Version=	1536863787,	// HashVersion(Server)
			// The names NetworkTask, TitleTask and PatcherMainObject use (another naming of this table): each
			// stands for the message its case loads. See README "ProtocolID names".
			M2C_ENTER_WORLD = A2C_EntryWorld,
			M2C_MAP_LOGIN = M2C_MapLogin,
			M2C_RECONNECT = M2C_Reconnect,
			A2C_LOGIN = A2C_Note,
			A2C_SERVER_LIST = A2C_CheckContinueCode,
			A2C_CREATE_ACCOUNT = A2C_InputContinueCode,
			M2C_CREATE_PLAYER = A2C_CreateCharacter,
			M2C_CHECK_NAME = A2C_NameRepeat,
			M2C_CHOOSE_HERO = A2C_NoAccount,
			M2C_GET_FRIEND = M2C_GetFriend,
			M2C_FRIEND_ID_SEARCH = M2C_FriendIDSearch,
			M2C_SELF_DATA = M2C_SelfData,
			M2C_GOVERNMENT = M2C_Government,
			M2C_ADD_FRIEND = M2C_AddFriendApply,
			M2C_CHECK_ADD = M2C_CheckAdd,
			M2C_UPDATE_LOGIN_Point = M2C_UpdatePoint,
			M2C_DELFRIEND = M2C_DelFriend,
			M2C_HERO = M2C_Heros,
			M2C_ITEM = M2C_Items,
			M2C_DRAW_CARD = M2C_DrawCard,
			M2C_CREATE_BATTLE = M2C_CreateBattle,
			M2C_BATTLE_FINISH = M2C_BattleFinish,
			M2C_ENERGY_RESUME = M2C_EnergyResume,
			M2C_EXPLORE_RESUME = M2C_ExploreResume,
			M2C_READ_MAIL = M2C_ReadMail,
			M2C_REBORN = M2C_BattleReborn,
			M2C_EXPAND_FENCE = M2C_FenceExpand,
			M2C_EXPAND_ITEM = M2C_ItemExpand,
			M2C_EXPAND_FRIEND = M2C_FriendExpand,
			M2C_DELETE_HEROS = M2C_SellHeros,
			M2C_SELL_ITEM = M2C_SellItem,
			M2C_DELETE_MAIL = M2C_DelMail,
			M2C_COMBINE_HERO = M2C_CombineHero,
			M2C_GIFT_TO_HERO = M2C_GiftToHero,
			M2C_SET_FLAG = M2C_ModifyFlag,
			M2C_TEAM = M2C_Team,
			M2C_UP = M2C_UPdateFriendNumber,
			M2C_NOTE = M2C_Note,
			M2C_SAVE_AWARD = M2C_SaveAward,
			M2C_AWARD = M2C_AwardReocrd,
			M2C_LOCK_HERO = M2C_LockHero,
			M2C_FINISH_TUTORIAL = M2C_FinishTutorial,
			M2C_HERO_EXPLORE = M2C_HeroExplore,
			M2C_GET_EXPLORE_RESULT = M2C_GetExploreResult,
			M2C_FAST_GET = M2C_FastGet,
			M2C_GET_WORLDBOSSRANK = M2C_GetWorldBossRank,
			M2C_UPDATE_WORLDBOSS = M2C_UpdateWorldBoss,
			M2C_PRODUCE_CONTINUECODE_RESULT = M2C_ProduceContinueCode,
			M2C_RECIVE_ENERGY = M2C_ReciveEnergy,
			M2C_GET_ITEMSHOP = M2C_GetItemShop,
			M2C_BUY_ITEMSHOP = M2C_BuyItemShop,
			M2C_GET_RANK = M2C_GetRank,
			M2C_USE_ITEM = M2C_UseItem,
			M2C_BUY_MONEY = M2C_BuyMoney,
			M2C_GET_MAIL_AWARD = M2C_GetMailAward,
			M2C_GET_SELF_PVP = M2C_GetSelfPVP,
			M2C_PVP_SAVE = M2C_PVPSaveTeam,
			M2C_GET_RIVALS = M2C_GetRivals,
			M2C_PVP_CREATE_BATTLE = M2C_PVPCreateBattle,
			M2C_PVP_BATTLE_RESULT = M2C_PVPBattleResult,
			M2C_PVP_TIME_RESULT = M2C_PVPTimeResult,
			M2C_PVP_BUYSOMETHING = M2C_PVPBuySomething,
			M2C_GET_RECORD = M2C_GetPVPRecord,
			M2C_UPDATA_DAILY_ACTIVITY = M2C_UpdataDailyActivity,
			M2C_GET_GUILD = M2C_GetGuild,
			M2C_GO_TOGUILD = M2C_GoToGuild,
			M2C_SELF_GUILD = M2C_SelfGuildInfo,
			M2C_SELF_MEMBER = M2C_SelfMember,
			M2C_GUILD_CONTRIBUTION = M2C_GuildContribution,
			M2C_GUILD_LEAVE = M2C_GuildLeave,
			M2C_DRAW_INFO = M2C_GetDrawInfo,
			M2C_GUILD_APPLY = M2C_GuildApply,
			M2C_GET_APPLY = M2C_GetApply,
			M2C_CREATE_GUILD = M2C_CreateGuild,
			M2C_POINT_RECORD = M2C_PointRecord,
			M2C_GET_MEMBER = M2C_GetMember,
			M2C_GET_GUILD_BOSS = M2C_GetGuildBoss,
			M2C_GET_WORLD_BOSS_AWARD = M2C_GetWorldBossAward,
			M2C_CREATE_GUILD_BOSS = M2C_CreateGuildBoss,
			M2C_GUILD_BOSS_RESUME = M2C_GuildBossResume,
			M2C_GUILD_BOSS_BATTLE_FINISH = M2C_GuildBossBattleFinish,
			M2C_MEMBER_TITLESET = M2C_MemberTypeSet,
			M2C_MEMBER_EDITTITLE = M2C_MemberEditTitle,
			M2C_GET_GUILDMSG = M2C_GetGuildMsg,
			M2C_POST_GUILDMSG = M2C_PostGuildMsg,
			M2C_DEL_MSG = M2C_DelMsg,
			M2C_CHECK_APPLY = M2C_GuildApplyCheck,
			M2C_GUILD_DELETE = M2C_GuildDelete,
			M2C_GUILD_CANCELAPPLY = M2C_CancelApply,
			M2C_GUILD_LVUP = M2C_GuildLevelUp,
			M2C_GUILD_MASTER_CHANGE = M2C_MasterChange,
			M2C_LOCK_FRIEND = M2C_LockFriend,
			M2C_SEND_MAIL = M2C_SendMail,
			M2C_PLAYER_MAIL = M2C_PlayerMail,
			M2C_MK_CHECK = M2C_MKCheck,
			M2C_AUTO_COMPOSE = M2C_RequestMate,
			M2C_GET_ACTIVITY = M2C_GetActivity,
			M2C_IN_APP_BILLING = M2C_InAppBilling,
			M2C_SEND_ENERGY = M2C_SendEnergy,
			M2C_ACCOUNT_LOCK = M2C_AccountLock,
			M2C_RELOAD = M2C_Reload,
			M2C_UPDATE_MESSAGE = M2C_UpdateMessage,
			M2C_GET_VITEMFOR_CARDNO = M2C_GetVItemForCardNo,
			M2C_GET_NOTIFYDATA = M2C_GetNotifyData,
			M2C_UPDATE_ADVENTURER_BOOK = M2C_UpdateAdventurerBook,
			M2C_GET_ADVENTURER_BOOK_BONUS = M2C_GettAdventurerBookBonus,
			M2C_MOMOHEROHEAD = M2C_MomoHerohead,
			M2C_EDIT_GUILDINTRO = M2C_EditGuildIntro,
			M2C_GET_CHECK_FRIEND = M2C_GetCheckFriend,
			M2C_UPDATE_BIRTHDATE = M2C_UpdateBirthDate,
			M2C_GET_DAILY_ACTIVITY_AWARD = M2C_GetDailyActivityAward,
			M2C_GET_EXPLORE_TREASURE = M2C_GetExploreTreasure,
			M2C_HEROUP_BYITEM = M2C_HeroUpByItem,
			M2C_CREATE_GUILD_BOSS_BYPOINT = M2C_CreateGuildBossByPoint,
			M2C_GET_AWARD = M2C_GetAward,
			M2C_RESOURCES = M2C_Resources,
			M2C_BATTLE_RESULT = M2C_BattleResult,
			M2C_DEL_MEMBER = M2C_DelMember,
			M2C_SEND_OPEN_BOX = M2C_SendOpenBox,
			M2C_IAB_NOTE = M2C_IabNote,
			M2C_WORLD_BOSS_RESUME = M2C_WorldBossResume,
			M2C_RANKUP_HERO = M2C_RankUpHero,
			M2C_USE_FRAGMENT_ITEM = M2C_UseFragmentItem,
			M2C_HEARTBEAT = Pong,
			ProtocolVersion = Version,
			Version1 = Version,
		}
	}
}
