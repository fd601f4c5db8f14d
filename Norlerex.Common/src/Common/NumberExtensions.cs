using System;

namespace Norlerex.Common
{
    public static class NumberExtensions
    {
        // =================
        #region 按位取或 0000 0010
        // =================

        /// <summary>
        /// 指定位数 按位取 置 1 (句法:变量SetBit(位置0到15,返回值) uint (ushort也可以))
        /// </summary>
        /// <remarks>1|1 = 1</remarks>
        /// <remarks>1|0 = 1</remarks>
        /// <remarks>0|1 = 1</remarks>
        /// <remarks>0|0 = 0</remarks>
        /// <example>1 | 1 = 1（step1）  1 | 0 = 1（step2）  0 | 1 = 1（step3）  0 | 0 = 0（step4）</example>
        public static UInt16 SetBit(this UInt16 VAR, Byte Place)
        {
            // Place counts from 0 at the lowest bit, so 0x0001.SetBit(3) gives 0x0009. The int
            // shift count wraps at 32: places 16 to 31 leave the value unchanged and 32 acts like
            // 0.
            UInt16 Var = (UInt16)(1 << Place);
            VAR |= Var;
            return VAR;
        }

        // =================
        #endregion
        // =================

        // =================
        #region 按位取与 1111 1101
        // =================

        /// <summary>
        /// 指定位数 按位取 清 0 (句法:变量ClrBit(位置0到15,返回值) ushort)
        /// </summary>
        /// <remarks>&</remarks>
        /// <remarks>1&1 = 1</remarks>
        /// <remarks>1&0 = 0</remarks>
        /// <remarks>0&1 = 0</remarks>
        /// <remarks>0&0 = 0</remarks>
        /// <example>1 & 1 = 1（step1）  1 & 0 = 0（step2)  0 & 1 = 0（step3）  0 & 0 = 0（step4）</example>
        public static UInt16 ClrBit(this UInt16 VAR, Byte Place)        //清 0 
        {
            // Example: 0x000F.ClrBit(0) gives 0x000E.
            UInt16 Var = (UInt16)(1 << Place);
            // ~ produces an int, so the mask is cast back to UInt16 before the AND.
            VAR &= (UInt16)(~Var);
            return VAR;
        }

        /// <summary>
        /// 指定位数 按位取 置 1 (句法:变量SetBit(位置0到15,返回值) Int16 (短整型也可以))
        /// </summary>
        /// <remarks>1|1 = 1</remarks>
        /// <remarks>1|0 = 1</remarks>
        /// <remarks>0|1 = 1</remarks>
        /// <remarks>0|0 = 0</remarks>
        /// <example>1 | 1 = 1（step1）  1 | 0 = 1（step2）  0 | 1 = 1（step3）  0 | 0 = 0（step4）</example>
        public static Int16 SetBit(this Int16 VAR, Byte Place)      //置 1
        {
            // Place 15 is the sign bit, so 0.SetBit(15) gives -32768 (0x8000).
            Int16 Var = (Int16)(1 << Place);   //0000 0010
            VAR |= Var;
            return VAR;
        }

        // =================
        #endregion
        // =================

        // =================
        #region 按位取或 0000 0010
        // =================

        /// <summary>
        /// 指定位数 按位取 清 0 (句法:变量ClrBit(位置0到31,返回值) int (int也可以))
        /// </summary>
        /// <remarks>1&1 = 1</remarks>
        /// <remarks>1&0 = 0</remarks>
        /// <remarks>0&1 = 0</remarks>
        /// <remarks>0&0 = 0</remarks>
        /// <example>1 & 1 = 1（step1）  1 & 0 = 0（step2)  0 & 1 = 0（step3）  0 & 0 = 0（step4）</example>
        public static Int32 ClrBit(this Int32 VAR, Byte Place)
        {
            // The shift count wraps at 32, so place 32 clears bit 0. Place 31 clears the sign bit:
            // -1.ClrBit(31) gives Int32.MaxValue.
            Int32 Var = (1 << Place);   //0000 0010 (1左移Place位) int整型
            VAR &= ~Var;
            return VAR;
        }

        // =================
        #endregion
        // =================

        // =================
        #region 按位取与 1111 1101
        // =================

        /// <summary>
        /// 指定位数 按位取 置 1 (句法:变量SetBit(位置0到31,返回值) int (int也可以))
        /// </summary>
        /// <remarks>1|1 = 1</remarks>
        /// <remarks>1|0 = 1</remarks>
        /// <remarks>0|1 = 1</remarks>
        /// <remarks>0|0 = 0</remarks>
        /// <example>1 | 1 = 1（step1）  1 | 0 = 1（step2）  0 | 1 = 1（step3）  0 | 0 = 0（step4）</example>
        public static Int32 SetBit(this Int32 VAR, Byte Place)           //置 1 
        {
            // 0.SetBit(31) gives Int32.MinValue.
            Int32 Var = (1 << Place);   //0000 0010
            VAR |= Var;
            return VAR;
        }

        /// <summary>
        /// 指定位数 按位取 清 0  (句法:变量ClrBit(位置0到15,返回值) Int16 (短整型也可以))
        /// </summary>
        /// <remarks>1&1 = 1</remarks>
        /// <remarks>1&0 = 0</remarks>
        /// <remarks>0&1 = 0</remarks>
        /// <remarks>0&0 = 0</remarks>
        /// <example>1 & 1 = 1（step1）  1 & 0 = 0（step2)  0 & 1 = 0（step3）  0 & 0 = 0（step4）</example>
        public static Int16 ClrBit(this Int16 VAR, Byte Place)       //清 0
        {
            // Example: 0x00FF.ClrBit(7) gives 0x007F.
            Int16 Var = (Int16)(1 << Place);   //0000 0010
            VAR &= (Int16)(~Var);
            return VAR;
        }

        // =================
        #endregion
        // =================

        // =================
        #region 按位取与 1111 1101
        // =================

        /// <summary>
        /// 指定位数 按位取 检验 (句法:变量ValBit(位置0到15,返回值) ushort)
        /// </summary>
        /// <remarks>&</remarks>
        /// <remarks>1&1 = 1</remarks>
        /// <remarks>1&0 = 0</remarks>
        /// <remarks>0&1 = 0</remarks>
        /// <remarks>0&0 = 0</remarks>
        /// <example>1 & 1 = 1（step1）  1 & 0 = 0（step2)  0 & 1 = 0（step3）  0 & 0 = 0（step4）</example>
        public static Boolean ValBit(this UInt16 VAR, Byte Place)
        {
            // Example: 0x0004.ValBit(2) is true and 0x0004.ValBit(1) is false.
            UInt16 Var = (UInt16)(1 << Place);   //0000 0001 (1左移Place位) 短整型
            return ((VAR & Var) > 0);
        }

        /// <summary>
        /// 指定位数 按位取 检验 (句法:变量ValBit(位置0到15,返回值) short)
        /// </summary>
        /// <remarks>&</remarks>
        /// <remarks>1&1 = 1</remarks>
        /// <remarks>1&0 = 0</remarks>
        /// <remarks>0&1 = 0</remarks>
        /// <remarks>0&0 = 0</remarks>
        /// <example>1 & 1 = 1（step1）  1 & 0 = 0（step2)  0 & 1 = 0（step3）  0 & 0 = 0（step4）</example>
        public static Boolean ValBit(this Int16 VAR, Byte Place)
        {
            Int16 Var = (Int16)(1 << Place);   //0000 0001 (1左移Place位) 短整型
            return ((VAR & Var) != 0);
        }

        /// <summary>
        /// 指定位数 按位取 反转 (句法:变量TogglBit(位置0到15,返回值) ushort)
        /// </summary>
        /// <remarks>^</remarks>
        /// <remarks>1^1 = 0</remarks>
        /// <remarks>1^0 = 1</remarks>
        /// <remarks>0^1 = 1</remarks>
        /// <remarks>0^0 = 0</remarks>
        /// <example>1 ^ 1 = 0（step1）  1 ^ 0 = 1（step2）  0 ^ 1 = 1（step3）  0 ^ 0 = 0（step4）</example>
        public static UInt16 TogglBit(this UInt16 VAR, Byte Place)
        {
            // Toggling the same place twice restores the value: 0x0005.TogglBit(0) gives 0x0004,
            // and toggling again gives 0x0005.
            UInt16 Var = (UInt16)(1 << Place);   //0000 0001 (1左移Place位) short 
            VAR ^= Var;
            return VAR;
        }

        // =================
        #endregion
        // =================

        // =================
        #region 按位取异或 0000 0011
        // =================

        /// <summary>
        /// 指定位数 按位取 反转 (句法:变量TogglBit(位置0到15,返回值) Int16 (短整型也可以))
        /// </summary>
        /// <remarks>^</remarks>
        /// <remarks>1^1 = 0</remarks>
        /// <remarks>1^0 = 1</remarks>
        /// <remarks>0^1 = 1</remarks>
        /// <remarks>0^0 = 0</remarks>
        /// <example>1 ^ 1 = 0（step1）  1 ^ 0 = 1（step2）  0 ^ 1 = 1（step3）  0 ^ 0 = 0（step4）</example>
        public static Int16 TogglBit(this Int16 VAR, Byte Place)//将 与指定 其位数 按位取异或（快）
        {
            Int16 Var = (Int16)(1 << Place);   //0000 0010
            VAR ^= Var;
            return VAR;
        }

        /// <summary>
        /// 指定位数 按位取 检验 (句法:变量ValBit(位置0到31,返回值) int)
        /// </summary>
        /// <remarks>&</remarks>
        /// <remarks>1&1 = 1</remarks>
        /// <remarks>1&0 = 0</remarks>
        /// <remarks>0&1 = 0</remarks>
        /// <remarks>0&0 = 0</remarks>
        /// <example>1 & 1 = 1（step1）  1 & 0 = 0（step2)  0 & 1 = 0（step3）  0 & 0 = 0（step4）</example>
        public static Boolean ValBit(this Int32 VAR, Byte Place)
        {
            Int32 Var = (1 << Place);   //0000 0010 (1左移Place位) int整型
            return ((VAR & Var) != 0);
        }

        /// <summary>
        /// 指定位数 按位取 反转 (句法:变量TogglBit(位置0到31,返回值) INT32 (int整型也可以))
        /// </summary>
        /// <remarks>^=</remarks>
        /// <remarks>1^1 = 0</remarks>
        /// <remarks>1^0 = 1</remarks>
        /// <remarks>0^1 = 1</remarks>
        /// <remarks>0^0 = 0</remarks>
        /// <example>1 ^ 1 = 0（step1）  1 ^ 0 = 1（step2）  0 ^ 1 = 1（step3）  0 ^ 0 = 0（step4）</example>
        public static Int32 TogglBit(this Int32 VAR, Byte Place)//将 与指定 其位数 按位取异或（快）
        {
            Int32 Var = (1 << Place);   //0000 0010
            VAR ^= Var;
            return VAR;
        }

        /// <summary>
        /// 指定位数 按位取 清 0  (句法:变量ClrBit(位置0到63,返回值) long)
        /// </summary>
        /// <remarks>&=</remarks>
        /// <remarks>1&1 = 1</remarks>
        /// <remarks>1&0 = 0</remarks>
        /// <remarks>0&1 = 0</remarks>
        /// <remarks>0&0 = 0</remarks>
        /// <example>1 & 1 = 1（step1）  1 & 0 = 0（step2)  0 & 1 = 0（step3）  0 & 0 = 0（step4）</example>
        public static Int64 ClrBit(this Int64 VAR, Byte Place)//将 与指定 其位数 按位取与（快）
        {
            // 1L makes the shift 64-bit, so places 32 to 63 reach the upper half. The count wraps
            // at 64.
            Int64 Var = (1L << Place);
            VAR &= (~Var);    //Var 取反
            return VAR;
        }

        /// <summary>
        /// 指定位数 按位取 置 1 (句法:变量SetBit(位置0到63,返回值) long)
        /// </summary>
        /// <remarks>1|1 = 1</remarks>
        /// <remarks>1|0 = 1</remarks>
        /// <remarks>0|1 = 1</remarks>
        /// <remarks>0|0 = 0</remarks>
        /// <example>1 | 1 = 1（step1）  1 | 0 = 1（step2）  0 | 1 = 1（step3）  0 | 0 = 0（step4）</example>
        public static Int64 SetBit(this Int64 VAR, Byte Place)//将 与指定 其位数 按位取或（快）
        {
            // Example: 0L.SetBit(40) gives 0x10000000000.
            Int64 Var = (1L << Place);
            VAR |= Var;
            return VAR;
        }

        /// <summary>
        /// 指定位数 按位取 检验 (句法:变量ValBit(位置0到63,返回值) long)
        /// </summary>
        /// <remarks>&</remarks>
        /// <remarks>1&1 = 1</remarks>
        /// <remarks>1&0 = 0</remarks>
        /// <remarks>0&1 = 0</remarks>
        /// <remarks>0&0 = 0</remarks>
        /// <example>1 & 1 = 1（step1）  1 & 0 = 0（step2)  0 & 1 = 0（step3）  0 & 0 = 0（step4）</example>
        public static Boolean ValBit(this Int64 VAR, Byte Place)//检验指定位数是否为1（快）
        {
            Int64 Var = (1L << Place);
            return ((VAR & Var) != 0);
        }

        // =================
        #endregion
        // =================
    }
}
