/*
 * A tree-list node that exposes one doser's settings as bindable properties, each backed by calls
 * to the owning MainForm for the doser at Doser_Index. Getters read the current value from the
 * form and cache it in a backing field, while setters write to the form and then cache the given
 * text or number. When ParentForm is null, the properties that check for it return or keep only
 * the cached value. RegValueStr uses the node's place in the tree to decide which setting it
 * edits: the parent's text picks flags, a weighing-point register or a component speed, and Index
 * and Parent.Index pick the slot.
 */
using Aga.Controls.Tree;
using Calbedor.Net.Classes.Utils;
using System;
using System.Windows.Forms;

namespace Calbedor.Net.Classes.Controls.DosersTreesNodes
{
    public class DoserTreeNode : Node
    {
        /// <summary>
        /// Null when the node was built without a form; guarded properties then work only on their
        /// backing fields.
        /// </summary>
        private MainForm? ParentForm { get; }
        private int Doser_Index { get; }
        private string _dosercountStr;
        private string _dosertypestr;
        private string _componentcountstr;
        private decimal _address_et_04;
        private string _ch_address_et_04_str;
        private string _regvaluestr;
        private string _weigpointcountstr;
        public decimal _wpvalue;
        public decimal _gistvalue;
        /// <summary>
        /// The count lives in the form; the setter passes the text through Convert.ToInt32, so
        /// non-numeric text throws before anything is cached.
        /// </summary>
        public string DoserCountStr
        {
            get
            {
                if (ParentForm is not null)
                {
                    _dosercountStr = Convert.ToString(ParentForm.Get_DoserCount());
                }
                return _dosercountStr;
            }
            set
            {
                if (ParentForm is not null)
                {
                    ParentForm.Set_DoserCount(Convert.ToInt32(value));
                }
                _dosercountStr = value;
            }
        }
        /// <summary>
        /// Converts between the form's numeric doser type and a display label, for codes -1 to 4.
        /// </summary>
        public string DoserTypeStr
        {
            get
            {
                if (ParentForm is not null)
                {
                    // A code outside -1 to 4 falls to default and leaves the previously cached
                    // label in place.
                    switch (ParentForm.Get_Doser_Type(Doser_Index))
                    {
                        case -1:
                            _dosertypestr = "N/A";
                            break;
                        case 0:
                            _dosertypestr = "Весовой";
                            break;
                        case 1:
                            _dosertypestr = "Весовой ПВ";
                            break;
                        case 2:
                            _dosertypestr = "Вычитающий";
                            break;
                        case 3:
                            _dosertypestr = "Импульсный";
                            break;
                        case 4:
                            _dosertypestr = "Виртуальный";
                            break;
                        default:
                            break;
                    }
                }
                return _dosertypestr;
            }
            set
            {
                // "N/A" and unrecognised labels reach the form with no call, but they are still
                // cached below.
                switch (value)
                {
                    case "Весовой":
                        ParentForm.Set_Doser_Type(Doser_Index, 0);
                        break;
                    case "Весовой ПВ":
                        ParentForm.Set_Doser_Type(Doser_Index, 1);
                        break;
                    case "Вычитающий":
                        ParentForm.Set_Doser_Type(Doser_Index, 2);
                        break;
                    case "Импульсный":
                        ParentForm.Set_Doser_Type(Doser_Index, 3);
                        break;
                    case "Виртуальный":
                        ParentForm.Set_Doser_Type(Doser_Index, 4);
                        break;
                    case "N/A":
                        break;
                    default:
                        break;
                }
                _dosertypestr = value;
            }
        }
        /// <summary>
        /// Shows the form's component count, with -1 displayed as "N/A".
        /// </summary>
        public string ComponentCountStr
        {
            get
            {
                int Result;
                Result = ParentForm.Get_Doser_Component_Count(Doser_Index);
                if (Result == -1)
                {
                    _componentcountstr = "N/A";
                }
                else
                {
                    _componentcountstr = Result.ToString();
                }
                return _componentcountstr;
            }
            set
            {
                if (ParentForm is not null)
                {
                    // "N/A" is cached without being written; any other text must convert to a byte
                    // (0 to 255).
                    if (value != "N/A")
                        ParentForm.Set_Doser_Component_Count(Doser_Index, Convert.ToByte(value));
                    _componentcountstr = value;
                }
            }
        }
        /// <summary>
        /// Network address of the doser's ET module, stored in the form as a byte.
        /// </summary>
        public decimal Address_ET_04
        {
            get
            {
                if (ParentForm is not null)
                {
                    _address_et_04 = ParentForm.Get_Address_ET(Doser_Index);
                }
                return _address_et_04;
            }
            set
            {
                // Out-of-range values are replaced with 3. For example, 255 or 0 becomes 3, while
                // 200 is kept.
                if (value == 0 || value > 254)
                {
                    value = 3;
                }
                if (ParentForm is not null)
                {
                    // The explicit decimal-to-byte cast drops any fractional part.
                    ParentForm.Set_Address_ET(Doser_Index, (byte)value);
                }
                _address_et_04 = value;
            }
        }
        /// <summary>
        /// Channel address, passed through Convert.ToByte, so the text must be a whole number from
        /// 0 to 255.
        /// </summary>
        public string CH_Address_ET_04_Str
        {
            get
            {
                if (ParentForm is not null)
                {
                    _ch_address_et_04_str = Convert.ToString(ParentForm.Get_CH_Address_ET(Doser_Index));
                }
                return _ch_address_et_04_str;
            }
            set
            {
                if (ParentForm is not null)
                {
                    ParentForm.Set_CH_Address_ET(Doser_Index, Convert.ToByte(value));
                }
                _ch_address_et_04_str = value;
            }
        }
        /// <summary>
        /// Shows a register either by its name or by its numeric address, depending on the node's
        /// tree position.
        /// </summary>
        public string RegValueStr
        {
            get
            {
                try
                {
                    // Register names are loaded once on demand, so that Get_Reg_Name below can
                    // resolve addresses.
                    if (!ParentForm.Regs_Name_Updated)
                    {
                        ParentForm.Update_Regs_Name();
                    }

                    ushort Address;
                    string RegName;
                    // Under the flags node, this node's own Index is the flag number.
                    if (Parent.ToString() == "Флаги")
                    {
                        Address = ParentForm.Get_Flags(Doser_Index, (byte)Index);
                        RegName = ParentForm.Get_Reg_Name(Address);
                        if (RegName != "N/A")
                        {
                            _regvaluestr = RegName;
                        }
                        else
                        {
                            _regvaluestr = Address.ToString();
                        }
                    }
                    else if (Parent.ToString().Substring(0, 5) == "Точка")
                    {
                        // Under a point node, the parent's Index selects the weighing point.
                        Address = ParentForm.Get_Dosers_WP_Reg(Doser_Index, (byte)Parent.Index);
                        RegName = ParentForm.Get_Reg_Name(Address);
                        if (RegName != "N/A")
                        {
                            _regvaluestr = RegName;
                        }
                        else
                        {
                            _regvaluestr = Address.ToString();
                        }

                    }
                    else if (Parent.ToString().Substring(0, 9) == "Компонент")
                    {
                        // Under a component node, Parent.Index selects the component and this
                        // node's Index selects the speed slot.
                        Address = ParentForm.Get_Dosers_Speed(Doser_Index, (byte)Parent.Index, (byte)Index);
                        RegName = ParentForm.Get_Reg_Name(Address);
                        if (RegName != "N/A")
                        {
                            _regvaluestr = RegName;
                        }
                        else
                        {
                            _regvaluestr = Address.ToString();
                        }
                    }
                    // If the parent text matches none of the three cases, the last cached string
                    // is returned.
                    return _regvaluestr;
                }
                catch (Exception E)
                {
                    // Any failure is logged through Loggin.TextLog with a timestamp, and an empty
                    // string is shown.
                    Calbedor.Net.Classes.Utils.Loggin.TextLog($"{DateTime.Now}\t Doser_Err " + E, "logs/_Err_Log.txt", false, true);
                    return "";
                }
            }
            // Accepts either a numeric register number or a register name. For example, "120" is
            // used directly, while a name is looked up in the form.
            set
            {
                int RegNumber;
                if (!int.TryParse(value, out RegNumber))
                {
                    // A name that is not found triggers one refresh of the name table and a second
                    // lookup. If it is still missing, the user is told and nothing is written or
                    // cached.
                    RegNumber = ParentForm.Get_Name_Reg_Number(value);
                    if (RegNumber < 0)
                    {
                        ParentForm.Update_Regs_Name();
                        RegNumber = ParentForm.Get_Name_Reg_Number(value);
                        if (RegNumber < 0)
                        {
                            MessageBox.Show("Переменная не определена!");
                            return;
                        }

                    }
                }
                // The same parent-text dispatch as the getter; the register number is narrowed to
                // ushort.
                if (Parent.ToString() == "Флаги")
                {
                    ParentForm.Set_Flags(Doser_Index, (byte)Index, (ushort)RegNumber);
                    _regvaluestr = value;
                }
                else if (Parent.ToString().Substring(0, 5) == "Точка")
                {
                    ParentForm.Set_Dosers_WP_Reg(Doser_Index, (byte)Parent.Index, (ushort)RegNumber);
                    _regvaluestr = value;
                }
                else if (Parent.ToString().Substring(0, 9) == "Компонент")
                {
                    ParentForm.Set_Dosers_Speed(Doser_Index, (byte)Parent.Index, (byte)Index, (ushort)RegNumber);
                    _regvaluestr = value;
                }
                // The text is cached even when no branch matched.
                _regvaluestr = value;
            }
        }
        /// <summary>
        /// Number of weighing points for this doser; the setter requires a byte-range integer.
        /// </summary>
        public string WeigPointCountStr
        {
            get
            {
                ushort Res = ParentForm.Get_WP_Count(Doser_Index);
                _weigpointcountstr = Res.ToString();
                return _weigpointcountstr;
            }
            set
            {
                ParentForm.Set_WP_Count(Doser_Index, Convert.ToByte(value));
                _weigpointcountstr = value;
            }
        }
        /// <summary>
        /// Value of the weighing point selected by the parent node's Index; it is stored in the
        /// form as a float.
        /// </summary>
        public decimal WPValue
        {
            get
            {
                float Res = ParentForm.Get_WP_Value(Doser_Index, (byte)Parent.Index);
                _wpvalue = Convert.ToDecimal(Res);
                return _wpvalue;
            }
            set
            {
                // The decimal is converted through double to float, so digits beyond float
                // precision are lost.
                float Value = (float)Convert.ToDouble(value);
                ParentForm.Set_WP_Value(Doser_Index, (byte)Parent.Index, Value);
                _wpvalue = value;
            }
        }
        /// <summary>
        /// Value for the point selected by Parent.Index, converted like WPValue.
        /// </summary>
        public decimal GistValue
        {
            get
            {
                float Res = ParentForm.Get_Gist_Value(Doser_Index, (byte)Parent.Index);
                _wpvalue = Convert.ToDecimal(Res);
                return _wpvalue;
            }
            set
            {
                float Value = (float)Convert.ToDouble(value);
                ParentForm.Set_Gist_Value(Doser_Index, (byte)Parent.Index, Value);
                _wpvalue = value;
            }
        }
        /// <summary>
        /// Defaults to no form and doser 0; the text becomes the node label and the parent-text
        /// match key that child nodes use.
        /// </summary>
        public DoserTreeNode(string text, MainForm? parentform = null, int doser_index = 0)
        {
            this.Text = text;
            ParentForm = parentform;
            Doser_Index = doser_index;
        }
    }
}
