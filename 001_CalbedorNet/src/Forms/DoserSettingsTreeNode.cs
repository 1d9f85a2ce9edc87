/*
 * Exposes one entry of the shared MainForm.doserDatas collection as a tree node: each property
 * reads and writes that entry directly through DoserIndex and keeps no copy of its own.
 * Enum-backed fields are shown as the GetDescription text of their byte value, and their setters
 * map that text back to the byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbedor.Net.Classes.Utils;

namespace Calbedor.Net.Forms
{
    public class DoserSettingsTreeNode : Aga.Controls.Tree.Node
    {

        /// <summary>
        /// Set once in the constructor; every property indexes MainForm.doserDatas with it, so it
        /// must be a valid index into that collection.
        /// </summary>
        public int DoserIndex { get; init; }

        public string DozType
        {
            get { return ((Forms.DozType)MainForm.doserDatas[DoserIndex].Type).GetDescription(); }
            set
            {
                // The map from text to enum value is rebuilt on every set, and text that matches
                // no description throws KeyNotFoundException.
                Dictionary<string, Forms.DozType> dict = Enum.GetValues(typeof(Forms.DozType)).Cast<Forms.DozType>()
                                                                     .ToDictionary(x => x.GetDescription(), x => x);
                MainForm.doserDatas[DoserIndex].Type = (byte)dict[value];
            }
        }
        public string LcdDot
        {
            get
            {
                byte dot = MainForm.doserDatas[DoserIndex].LCD_Dot;
                // Reading also repairs the stored data: a stored value of 7 is written back as 1
                // before its description is returned.
                if (dot > 5)
                {
                    MainForm.doserDatas[DoserIndex].LCD_Dot = dot = 1;
                }
                return ((Forms.LcdDot)dot).GetDescription();
            }
            set
            {
                Dictionary<string, Forms.LcdDot> dict = Enum.GetValues(typeof(Forms.LcdDot)).Cast<Forms.LcdDot>()
                                                                   .ToDictionary(x => x.GetDescription(), x => x);
                MainForm.doserDatas[DoserIndex].LCD_Dot = (byte)dict[value];
                // Applies the same limit as the getter, so any enum value above 5 is stored as 1.
                if (MainForm.doserDatas[DoserIndex].LCD_Dot > 5)
                {
                    MainForm.doserDatas[DoserIndex].LCD_Dot = 1;
                }
            }
        }
        public decimal Md
        {
            get { return MainForm.doserDatas[DoserIndex].Md; }
            set { MainForm.doserDatas[DoserIndex].Md = value; }
        }
        public decimal Vd
        {
            get { return MainForm.doserDatas[DoserIndex].Vd; }
            set { MainForm.doserDatas[DoserIndex].Vd = value; }
        }
        public decimal PauIn
        {
            get { return MainForm.doserDatas[DoserIndex].PauIn; }
            set { MainForm.doserDatas[DoserIndex].PauIn = value; }
        }
        public decimal PauOut
        {
            get { return MainForm.doserDatas[DoserIndex].PauOut; }
            set { MainForm.doserDatas[DoserIndex].PauOut = value; }
        }
        public decimal Zero
        {
            get { return MainForm.doserDatas[DoserIndex].Zero; }
            set { MainForm.doserDatas[DoserIndex].Zero = value; }
        }
        public decimal Empty
        {
            get { return MainForm.doserDatas[DoserIndex].Empty; }
            set { MainForm.doserDatas[DoserIndex].Empty = value; }
        }
        public decimal Adr04
        {
            get { return MainForm.doserDatas[DoserIndex].ET04Addr; }
            // The decimal is converted to a byte by truncation, so 3.7 stores 3, while values
            // outside 0 to 255 throw OverflowException.
            set { MainForm.doserDatas[DoserIndex].ET04Addr = (byte)value; }
        }
        public decimal Can04
        {
            get { return MainForm.doserDatas[DoserIndex].ET04Channel; }
            // Uses the same byte conversion as Adr04.
            set { MainForm.doserDatas[DoserIndex].ET04Channel = (byte)value; }
        }

        public DoserSettingsTreeNode(string text, int doserIndex)
        {
            this.Text = text;
            this.DoserIndex = doserIndex;
        }
    }
}
