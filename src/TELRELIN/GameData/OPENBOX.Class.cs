using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace TELRELIN.GameData
{
    /// <summary>
    /// Treasure box rows. Each box lists items or heroes together with their probabilities.
    /// </summary>
    public class _OPENBOX_ : _GAMEDATA_<_OPENBOX_>
    {

        public enum BOXTYPE : byte
        {
            ALLGET = 1,//一次性全部获得

            GET_ONE,//获得一个
        }
        /// <summary>
        /// 存放所有的宝箱数据
        /// </summary>
        public static Dictionary<uint, _OPENBOX_> OpenBoxList = new Dictionary<uint, _OPENBOX_>();
        /// <summary>
        /// 类型
        /// </summary>
        public byte cType = GetByte("type");
        /// <summary>
        /// 道具
        /// </summary>
        public uint[] nItemIds = GetUIntArray("item_id");

        /// <summary>
        /// 物品个数
        /// </summary>
        public int[] nItem_nums = GetIntArray("item_num");

        /// <summary>
        /// 英雄
        /// </summary>
        public uint[] nHeroIds = GetUIntArray("hero_id");
        /// <summary>
        /// 英雄星级
        /// </summary>
        public uint[] nHeroRanks = GetUIntArray("hero_rank");
        /// <summary>
        /// 概率
        /// </summary>
        public int[] nprobs = GetIntArray("prob");
        /// <summary>
        /// 该宝箱价格
        /// </summary>
        public uint uPrice = GetUInt("price");


        /// <summary>
        /// 关键函数 用于读取所有
        /// </summary>
        /// <param name="Data_list"></param>
        public static new void Load(List<Hashtable> Data_list)
        {      
            List<Hashtable> Data = Data_list;
            OpenBoxList.Clear();
            // Rows with id 0 are skipped.
            _GAMEDATA_<UInt32, _OPENBOX_>.Load(Data, delegate(out UInt32 key)
            {

                if ((key = GetUInt("id")) == 0)
                    return false;
                return true;
            });
           
        }

        /// <summary>
        /// 新增加重写原来的构造函数，但什么也不应该改变
        /// 简单的想到 字典内部是用的指针，这里加了一个返回创造自己，不知道有没有问题，有问题则恢复原样
        /// </summary>
        public _OPENBOX_():base()
        {
           // This is a Dictionary, so a repeated id makes Add throw while the row is being built.
           OpenBoxList.Add(id,this);           
        }

    }
}
