/*
 * Static conversions used across the program. Text and boxed values become int, float, bool or
 * DateTime, and null, blank or unparseable text turns into 0, false or a default date. Other
 * methods pack short, int and long into bytes, convert between hex and other number bases,
 * serialize structs and objects through byte arrays, and spell money amounts in Chinese capitals.
 * The byte-array overloads of ToInt and ToFloat decode the bytes as text with BytesToString, then
 * reuse the string parsers, which strip spaces with ReMoveBlank. The class has no fields, so calls
 * need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace NetworkPortForwarding
{
    /// <summary>
    /// 常用转换帮助类
    /// </summary>
    public static class ConvertHelper
    {
        #region 去除字符串中的空格
        /// <summary>
        /// 去除字符串中的空格
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ReMoveBlank(string str)
        {
            string res = "";
            if (str != null)
            {
                foreach (char c in str) //逐一验证每个字母
                {
                    // Each character is encoded alone to ASCII, and only code 32, the ordinary
                    // space, is dropped. Tabs and line breaks stay, and non-ASCII characters,
                    // which ASCII encodes as '?', are appended unchanged. Null input returns an
                    // empty string, and " 1 2 " becomes "12".
                    byte[] array = Encoding.ASCII.GetBytes(c.ToString());
                    int ascii = array[0]; //将单个的字母转换到 ASCII 代码
                    switch (ascii)
                    {
                        case (32): //空格
                            {
                                break;
                            } //移除
                        default:
                            res += c.ToString(); //其他字母添加入字符串
                            break;
                    }
                }
            }
            return res;
        }
        #endregion

        #region 从字符串中删除指定的字符
        /// <summary>
        /// 从字符串中删除指定的字符
        /// </summary>
        /// <param name="str">原始字符串</param>
        /// <param name="desStr">指定删除的字符串</param>
        /// <returns></returns>
        public static string DeleteChar(string str, char desStr)
        {
            // Every occurrence of desStr is removed by rebuilding the string, so
            // DeleteChar("a-b-c", '-') gives "abc". A null str throws NullReferenceException in
            // the foreach.
            string results = "";
            foreach (char c in str) //逐一验证每个字母
            {
                if (c != desStr)
                {
                    results += c.ToString();//其他字母添加入字符串
                }
            }
            return results;
        }

        #endregion

        #region String转Int

        /// <summary>
        /// String类型转Int类型
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static int ToInt(string value)
        {
            // Spaces are removed first, so "1 000" parses as 1000; null and blank input both give
            // 0.
            value = ReMoveBlank(value);          
            if (string.IsNullOrEmpty(value))
                return 0;
            else
            {
                decimal result;
                try
                {
                    // TryParse uses the current culture with NumberStyles.Number, so thousands
                    // separators and a decimal point are accepted. On failure it leaves result at
                    // 0, which is then returned.
                    decimal.TryParse(value, out result);
                }
                catch
                {
                    throw new Exception();
                }

                // Convert.ToInt32 rounds a fractional decimal to the nearest integer, with ties
                // going to the even one, so "2.5" gives 2 and "3.5" gives 4. Values outside the
                // int range throw OverflowException.
                return Convert.ToInt32(result);
            }
        }

        #endregion

        #region Decimal转Int
        /// <summary>
        /// Int类型转Int类型
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static int ToInt(decimal value)
        {
            // Same rounding as the string overload: 2.5 gives 2, 3.5 gives 4, and values outside
            // the int range throw OverflowException.
            return Convert.ToInt32(value);
        }
        #endregion

        #region float转Int
        /// <summary>
        /// float类型转Int类型
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static int ToInt(float value)
        {
            // Float input is rounded the same way, so 1.5f gives 2 and 0.5f gives 0. NaN,
            // infinities and values beyond the int range throw OverflowException.
            return Convert.ToInt32(value);
        }
        #endregion

        #region double转Int
        /// <summary>
        /// double类型转Int类型
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static int ToInt(double value)
        {
            // Follows the float overload's rounding and overflow behaviour.
            return Convert.ToInt32(value);
        }
        #endregion

        #region Int转Int
        /// <summary>
        /// Int类型转Int类型
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static int ToInt(int value)
        {
            return value;
        }
        #endregion

        #region Object转Int
        /// <summary>
        /// Object类型转Int类型
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static int ToInt(object value)
        {
            // The value's ToString text is parsed without removing spaces. NumberStyles.Number
            // still allows leading and trailing white space but not inner spaces, so " 12 " gives
            // 12 while "1 2" gives 0. DBNull.Value prints as an empty string and gives 0, and a
            // boxed true gives 0 because "True" is not a number.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
                return 0;
            else
            {
                decimal result;
                try
                {
                    decimal.TryParse(value.ToString(), out result);
                }
                catch
                {
                    throw new Exception();
                }

                return Convert.ToInt32(result);
            }
        }
        #endregion

        #region Byte[]转Int
        /// <summary>
        /// Byte[]到int转换，index位置开始转换，转换长度为len
        /// </summary>
        /// <param name="bytes">待转换的字节数组</param>
        /// <param name="index">开始转换位置</param>
        /// <param name="len">转换长度</param>
        public static int ToInt(byte[] bytes, int index, int len)
        {
            // The bytes hold digits as text, not a binary integer. The len bytes starting at index
            // are copied out, decoded as ASCII and parsed by ToInt(string), so the bytes of "0042"
            // give 42. A range past the end of bytes makes BlockCopy throw ArgumentException.
            byte[] src = new byte[len];
            Buffer.BlockCopy(bytes, index, src, 0, len);
            return ToInt(BytesToString(src, Encoding.ASCII));
        }
        #endregion

        #region Byte[]转Int
        /// <summary>
        /// Byte[]到int转换，index位置开始转换，转换长度为len
        /// </summary>
        /// <param name="bytes">待转换的字节数组</param>
        /// <param name="index">开始转换位置</param>
        /// <param name="len">转换长度</param>
        public static int ToInt(byte[] bytes, int index, int len, Encoding encoding)
        {
            // Same as the ASCII overload, except the bytes are decoded with the given encoding
            // before parsing.
            byte[] src = new byte[len];
            Buffer.BlockCopy(bytes, index, src, 0, len);
            return ToInt(BytesToString(src, encoding));
        }
        #endregion

        #region DBNull转Int
        /// <summary>
        /// DBNull转Int
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static int ToInt(System.DBNull value)
        {
            // A value typed as DBNull resolves to this overload and always maps to 0.
            return 0;
        }

        #endregion

        #region int?转Int
        /// <summary>
        /// int?转Int
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static int ToInt(int? value)
        {
            // Null gives 0; any other value comes back unchanged after the round trip through text
            // and decimal.
            if (value == null)
                return 0;
            else
            {
                decimal result;
                try
                {
                    decimal.TryParse(value.Value.ToString(), out result);
                }
                catch
                {
                    throw new Exception();
                }

                return Convert.ToInt32(result);
            }
        }
        #endregion

        #region short?转Int
        /// <summary>
        /// short?转Int
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static int ToInt(short? value)
        {
            // Null gives 0; otherwise the short is widened to int through the same text round
            // trip, so -5 gives -5.
            if (value == null)
                return 0;
            else
            {
                decimal result;
                try
                {
                    decimal.TryParse(value.Value.ToString(), out result);
                }
                catch
                {
                    throw new Exception();
                }

                return Convert.ToInt32(result);
            }
        }
        #endregion

        #region bool?转Int
        /// <summary>
        /// bool?转Int
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static int ToInt(bool? value)
        {
            // Null and false give 0, and true gives 1.
            if (value == null)
                return 0;
            else
            {
                int result = 0;
                try
                {
                    if (value.Value)
                    {
                        result = 1;
                    }

                }
                catch
                {
                    throw new Exception();
                }

                return result;
            }
        }
        #endregion

        #region String转float
        /// <summary>
        /// String类型转float类型
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static float ToFloat(string value)
        {
            // Spaces are removed and the rest is parsed with float.TryParse in the current
            // culture. Null or unparseable text gives 0, so a result of 0 does not tell "0" apart
            // from bad input.
            if (value != null)
            {
                string text = ReMoveBlank(value);//去除数据里面的空格
                float result;
                if (float.TryParse(text, out result))
                    return result;
                else
                    return 0;
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region Object转float
        /// <summary>
        ///  Object类型转float类型
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static float ToFloat(object value)
        {
            if (value != null)
            {
                // Works like the string overload on the value's ToString text, so a boxed 1.5m
                // gives 1.5f.
                string text = ReMoveBlank(value.ToString());//去除数据里面的空格
                float result;
                if (float.TryParse(text, out result))
                    return result;
                else
                    return 0;
            }
            else
            {
                return 0;
            }

        }

        #endregion

        #region Byte[]转float
        /// <summary>
        /// Byte[]到float转换，index位置开始转换，转换长度为len
        /// </summary>
        /// <param name="bytes">待转换的字节数组</param>
        /// <param name="index">开始转换位置</param>
        /// <param name="len">转换长度</param>
        public static float ToFloat(byte[] bytes, int index, int len)
        {
            // Defaults to ASCII decoding. As with ToInt's byte overloads, the bytes are digit
            // text, not a binary float.
            return ToFloat(bytes, index, len, Encoding.ASCII);
        }


        /// <summary>
        /// Byte[]到float转换，index位置开始转换，转换长度为len
        /// </summary>
        /// <param name="bytes">待转换的字节数组</param>
        /// <param name="index">开始转换位置</param>
        /// <param name="len">转换长度</param>
        public static float ToFloat(byte[] bytes, int index, int len, Encoding encoding)
        {
            byte[] src = new byte[len];
            Buffer.BlockCopy(bytes, index, src, 0, len);
            return ToFloat(BytesToString(src, encoding));
        }
        #endregion

        #region decimal?转float
        /// <summary>
        /// Object类型转float
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static float ToFloat(decimal? value)
        {
            // Null gives 0. Otherwise the decimal goes through text into a float, keeping about
            // seven significant digits, so 1.23456789m becomes about 1.234568f.
            if (value != null)
            {
                float result;
                if (float.TryParse(value.Value.ToString(CultureInfo.InvariantCulture), out result))
                    return result;
                else
                    return 0;
            }
            else
            {
                return 0;
            }

        }

        #endregion

        #region DateTime转换
        /// <summary>
        /// String类型转DateTime类型
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static DateTime ToDateTime(string value)
        {
            // Null or empty input gives the fixed date parsed from the literal below. Text that
            // DateTime.TryParse rejects under the current culture gives DateTime.MinValue, which
            // TryParse assigns on failure. Whitespace-only text is not empty, so it takes the
            // TryParse path.
            if (string.IsNullOrEmpty(value))
                return DateTime.Parse("1899-12-30");
            else
            {
                DateTime result;
                try
                {
                    DateTime.TryParse(value, out result);
                }
                catch
                {
                    throw new Exception();
                }
                return result;
            }
        }
        #endregion

        #region DateTime转换为time_t
        /// <summary>
        /// 把DateTime转换为time_t
        /// </summary>
        /// <param name="dateTime">日期</param>
        /// <returns>time_t</returns>
        public static long DateTimeToTime_t(DateTime dateTime)
        {
            // Counts whole seconds since the Unix epoch, minus 28800. The tick difference is
            // divided by TicksPerSecond, truncating toward zero, and the subtraction ignores the
            // Kind of dateTime. A value eight hours and 1.9 seconds after the epoch gives 28801 −
            // 28800 = 1.
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);
            var result = dateTime - epoch;
            return result.Ticks / TimeSpan.TicksPerSecond - 28800;
        }
        #endregion

        #region time_t转换为DateTime
        /// <summary>
        /// 把time_t转换为DateTime
        /// </summary>
        /// <param name="dateTime">time_t</param>
        /// <returns>日期</returns>
        public static DateTime Time_tToDateTime(long dateTime)
        {
            // The seconds are added to the epoch with no 28800 adjustment, so 0 gives the epoch
            // itself and negative input gives earlier dates. The result has Kind Unspecified.
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            return epoch.AddSeconds(dateTime);
        }
        #endregion

        #region Bool类型转换
        /// <summary>
        /// String类型转换
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static bool ToBool(string value)
        {
            // After spaces are removed, "1" and "0" are checked before bool.TryParse, which
            // accepts "true" and "false" in any letter case. Anything else, such as "2" or "yes",
            // gives false, as do null and blank input.
            value = ReMoveBlank(value);
            if (string.IsNullOrEmpty(value))
                return false;
            else if (value.Equals("1"))
                return true;
            else if (value.Equals("0"))
                return false;
            else
            {
                bool result;
                try
                {
                    bool.TryParse(value, out result);
                }
                catch
                {
                    throw new Exception();
                }
                return result;
            }
        }
        #endregion

        #region 数字类型转换
        /// <summary>
        /// 数字类型转换
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static bool ToBool(int value)
        {
            // Goes through the string overload, so only 1 gives true. 0, -1, 2 and every other
            // number give false, because their text is not a bool literal.
            return ToBool(value.ToString());
        }
        #endregion

        #region bool?类型转换
        /// <summary>
        /// bool?类型转换
        /// </summary>
        /// <param name="value">value值</param>
        /// <returns></returns>
        public static bool ToBool(bool? value)
        {
            // Null gives false; otherwise the value itself comes back through its "True" or
            // "False" text.
            if (value == null)
                return false;
            else
            {
                bool result;
                try
                {
                    bool.TryParse(value.Value.ToString(), out result);
                }
                catch
                {
                    throw new Exception();
                }
                return result;
            }
        }
        #endregion

        #region Object类与byte[]转换

        /// <summary>
        /// Object转换为byte[]
        /// </summary>
        /// <param name="obj">Object对象</param>
        public static byte[] ObjectToBytes(object obj)
        {
            // BinaryFormatter needs obj's type, and every type reachable through its fields, to be
            // marked serializable, otherwise Serialize throws SerializationException. ToArray
            // still returns the contents of a closed MemoryStream, so the bytes survive the Close
            // call.
            MemoryStream ms = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, obj);
            ms.Close();
            return ms.ToArray();
        }

        /// <summary>
        ///将byte[]转换为Object对象
        /// </summary>
        public static object BytesToObject(byte[] bytes)
        {
            // Reverses ObjectToBytes: the whole array is read as one serialized graph, and the
            // caller casts the returned object. A null array throws NullReferenceException at
            // bytes.Length.
            MemoryStream ms = new MemoryStream(bytes, 0, bytes.Length);
            BinaryFormatter formatter = new BinaryFormatter();
            return formatter.Deserialize(ms);
        }

        #endregion

        #region Struct类与byte[]转换

        public static byte[] StructToBytes(object obj)
        {
            // Size and byte layout come from the type's unmanaged marshaling layout, which
            // StructLayout and MarshalAs attributes control and which can differ from the managed
            // size. The struct is marshaled into a temporary unmanaged block, copied out, and the
            // block is freed.
            int size = Marshal.SizeOf(obj);
            byte[] bytes = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);

            Marshal.StructureToPtr(obj, ptr, false);
            Marshal.Copy(ptr, bytes, 0, size);
            Marshal.FreeHGlobal(ptr);

            return bytes;
        }

        public static object BytesToStruct(byte[] bytes, Type type)
        {

            int size = Marshal.SizeOf(type);

            // An array shorter than the struct's unmanaged size gives null instead of reading past
            // its end. Extra trailing bytes are ignored, so a 10-byte array for an 8-byte struct
            // uses only the first 8.
            if (size > bytes.Length)
            {
                return null;
            }
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            Marshal.Copy(bytes, 0, structPtr, size);
            object obj = Marshal.PtrToStructure(structPtr, type);
            Marshal.FreeHGlobal(structPtr);

            return obj;
        }

        #endregion

        #region int类于byte[]转换

        public static int BytesToInt(byte[] b)
        {
            // Little-endian: byte i is shifted left by 8·i bits and added, so {0x01, 0x02} gives
            // 0x0201 = 513, and an empty array gives 0. A null array throws inside the try, and
            // the empty catch turns that into 0.
            int value = 0;
            try
            {
                for (int i = 0; i < b.Length; i++)
                {
                    value += (b[i] & 0xFF) << (8 * i);
                }
            }
            catch { }
            return value;
        }

        /// <summary>
        ///   byte[]转int
        /// </summary>
        /// <param name="data">byte[]</param>
        /// <returns>int</returns>
        public static int BytesToInt32(byte[] data)
        {
            // Arrays shorter than four bytes give 0. Otherwise only the first four bytes are read,
            // in the machine byte order BitConverter uses, which is little-endian on x86. Unlike
            // BytesToInt, a null array throws NullReferenceException here.
            if (data.Length < 4)
            {
                return 0;
            }
            var result = 0;
            if (!(data.Length < 4))
            {
                var temp = new byte[4];
                Buffer.BlockCopy(data, 0, temp, 0, 4);
                result = BitConverter.ToInt32(temp, 0);
            }
            return result;
        }

        public static byte[] IntToBytes(int number)
        {
            // Writes little-endian whatever the machine order, byte i holding bits 8i to 8i+7.
            // 0x12345678 gives {0x78, 0x56, 0x34, 0x12}, -1 gives four 0xFF bytes, and BytesToInt
            // reverses it.
            byte[] abyte = new byte[4];
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    abyte[i] = (byte)(0xff & (number >> (8 * i)));
                }
            }
            catch { }
            return abyte;
        }
        #endregion

        #region short类于byte[]转换

        public static Int16 BytesToShort(byte[] b)
        {
            // b[0] is the low byte and b[1] the high byte, so {0x34, 0x12} gives 0x1234 = 4660.
            // The short shift wraps, so {0xFF, 0xFF} gives -1. Fewer than two bytes, or null, make
            // the indexing throw, and the empty catch turns that into 0.
            short number = 0;
            try
            {
                Int16 b0 = (Int16)(b[0] & 0xFF);
                Int16 b1 = (Int16)(b[1] & 0xFF);
                b1 <<= 8;
                number = (Int16)(b0 | b1);
            }
            catch { }
            return number;
        }

        public static byte[] ShortToBytes(Int16 number)
        {
            // Little-endian: the first pass stores the low byte, then only the next eight bits are
            // kept for the second pass. 0x1234 gives {0x34, 0x12}, -2 gives {0xFE, 0xFF}, and
            // BytesToShort reverses it.
            int temp = number;
            byte[] b = new byte[2];
            try
            {
                for (int i = 0; i < b.Length; i++)
                {
                    b[i] = (byte)(temp & 0xff);
                    temp = (byte)(temp >> 8);
                }
            }
            catch { }
            return b;
        }
        #endregion

        #region int类于byte[]大端小端转换

        /// <summary>
        /// byte小端数组转int
        /// </summary>
        /// <param name="data">小端对象</param>
        /// <returns>int类型</returns>
        public static int LittleEndianInt32(byte[] data)
        {
            // BitConverter reads in the machine byte order, so this is little-endian only where
            // BitConverter.IsLittleEndian is true. It needs at least four bytes and reads the
            // first four.
            return BitConverter.ToInt32(data, 0);
        }

        /// <summary>
        /// int转小端
        /// </summary>
        /// <param name="data">int</param>
        /// <returns>byte[]</returns>
        public static byte[] Int32LittleEndian(int data)
        {
            return BitConverter.GetBytes(data);
        }

        /// <summary>
        /// byte大端数组转int
        /// </summary>
        /// <param name="data">大端对象</param>
        /// <returns>int类型</returns>
        public static int BigEndianInt32(byte[] data)
        {
            // Works on a copy, so the caller's array is not reversed. The whole array is reversed
            // before the first four bytes are read, so a longer array is read from its last four
            // bytes. On a little-endian machine {0, 0, 0, 1} gives 1, and {9, 0, 0, 0, 1} also
            // gives 1.
            var newdata = (byte[])data.Clone();
            Array.Reverse(newdata);
            return BitConverter.ToInt32(newdata, 0);
        }

        /// <summary>
        /// int转大端
        /// </summary>
        /// <param name="data">int</param>
        /// <returns>byte[]</returns>
        public static byte[] Int32BigEndian(int data)
        {
            // On a little-endian machine, reversing BitConverter's bytes puts the most significant
            // byte first, so 1 gives {0, 0, 0, 1}.
            var result = BitConverter.GetBytes(data);
            Array.Reverse(result);
            return result;
        }


        #endregion

        #region 两个byte转2位16进制数
        public static int ConvertBit2Short(byte height, byte low)
        {
            // Joins the high and low bytes into an unsigned 16-bit value held in an int. 0x12 and
            // 0x34 give 4660, and 0xFF with 0xFF gives 65535, not -1.
            int temp = height;
            temp <<= 8;
            temp += low;
            return temp;
        }
        #endregion

        #region long类与byte[]转换
        public static byte[] LongToBytes(long number)
        {
            // Little-endian over eight bytes, the same scheme as IntToBytes, so 1 gives {1, 0, 0,
            // 0, 0, 0, 0, 0}. The arithmetic shift on negative numbers has no effect on the
            // output, because each pass keeps only the low eight bits.
            long temp = number;
            byte[] b = new byte[8];
            try
            {
                for (int i = 0; i < b.Length; i++)
                {
                    b[i] = (byte)(temp & 0xff);
                    temp = temp >> 8;
                }
            }
            catch { }
            return b;
        }

        public static long BytesToLong(byte[] b)
        {
            // Reverses LongToBytes: b[0] is least significant, and exactly the first eight bytes
            // are used. An array shorter than eight bytes, or null, throws inside the try, and the
            // method returns 0.
            long number = 0;
            try
            {
                long b0 = b[0] & 0x00000000000000FF;
                long b1 = b[1] & 0x00000000000000FF;
                long b2 = b[2] & 0x00000000000000FF;
                long b3 = b[3] & 0x00000000000000FF;
                long b4 = b[4] & 0x00000000000000FF;
                long b5 = b[5] & 0x00000000000000FF;
                long b6 = b[6] & 0x00000000000000FF;
                long b7 = b[7] & 0x00000000000000FF;
                b1 <<= 8;
                b2 <<= 16;
                b3 <<= 24;
                b4 <<= 32;
                b5 <<= 40;
                b6 <<= 48;
                b7 <<= 56;
                number = (b0 | b1 | b2 | b3 | b4 | b5 | b6 | b7);
            }
            catch { }
            return number;
        }
        #endregion

        #region 文件类与byte[]转换

        /// <summary>
        /// 获得文件路径,返回文件的byte[]数组     
        /// </summary>
        public static byte[] FileToBytes(string filename)
        {
            // Opens the file read-only and sizes the buffer from its length. A missing file throws
            // FileNotFoundException.
            FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);

            var bytes = new Byte[(int)fileStream.Length];
            fileStream.Read(bytes, 0, bytes.Length);
            fileStream.Close();

            return bytes;
        }

        public static void BytesToFile(string filename, byte[] infbytes)
        {
            // FileMode.Create creates the file or truncates an existing one, so infbytes replaces
            // any previous contents.
            FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write);

            fileStream.Write(infbytes, 0, infbytes.Length);
            fileStream.Close();
        }
        #endregion

        #region 任意类与byte[]转换---结构体Pack问题请使用特性[StructLayout(LayoutKind.Sequential, Pack = 1)]
        /// <summary>   
        /// 将一个object对象序列化，返回一个byte[]数组   
        /// </summary>   
        /// <param name="obj">能序列化的对象</param>   
        /// <returns></returns>   
        public static byte[] RawSerialize(object obj)
        {
            // Same steps and result as StructToBytes: marshal into unmanaged memory, copy out
            // rawsize bytes, free the block.
            Int32 rawsize = Marshal.SizeOf(obj);
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.StructureToPtr(obj, buffer, false);
            byte[] rawdatas = new byte[rawsize];
            Marshal.Copy(buffer, rawdatas, 0, rawsize);
            Marshal.FreeHGlobal(buffer);
            return rawdatas; //返回字节数组   
        }

        /// <summary>   
        /// 将一个字节数组序列化，返回一个结构体   
        /// </summary>   
        /// <param name="rawdatas">字节数组</param>   
        /// <param name="strcutType">结构体类型</param>   
        /// <returns></returns>   
        public static object RawDeserialize(byte[] rawdatas, Type strcutType)
        {
            // Same size check and result as BytesToStruct, returning null when rawdatas is shorter
            // than the struct.
            Int32 rawsize = Marshal.SizeOf(strcutType);
            if (rawsize > rawdatas.Length)
                return null;
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(rawdatas, 0, buffer, rawsize);
            object retobj = Marshal.PtrToStructure(buffer, strcutType);
            Marshal.FreeHGlobal(buffer);
            return retobj;
        }
        #endregion

        #region 字符串与byte[]转换
        public static String BytesToHex(Byte[] bytes)
        {
            // Writes two uppercase hex digits per byte, separated by single spaces, and trims the
            // trailing space, so {0x0A, 0xFF} gives "0A FF". Null or empty input gives an empty
            // string.
            String returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    returnStr += bytes[i].ToString("X2") + " ";
                }
            }
            return returnStr.Trim();
        }

        public static string StrToHex(string s, string encode, bool fenge)
        {
            // An odd character count gets a space appended before encoding, so "abc" is encoded as
            // "abc ". The parity checked is that of characters, not of encoded bytes.
            if ((s.Length % 2) != 0)
            {
                s += " ";//空格
            }
            // encode is an encoding name resolved by Encoding.GetEncoding, which throws
            // ArgumentException for an unknown name.
            System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(encode);
            byte[] bytes = encoding.GetBytes(s);
            string str = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                str += string.Format("{0:X2}", bytes[i]);
                if (fenge == true && (i != bytes.Length - 1))
                {
                    str += ",";
                }
            }
            // Hex digits are lowercased at the end. With fenge true the bytes are comma-separated,
            // so "ab" in ASCII gives "61,62".
            return str.ToLower();
        }

        public static string HexToStr(string hex, string encode)
        {
            if (hex == null)
                throw new ArgumentNullException("hex");

            // Commas, newlines, backslashes and spaces are stripped first, so StrToHex output can
            // be fed back with or without separators; "61,62" with ASCII gives "ab".
            hex = hex.Replace(",", "");
            hex = hex.Replace("\n", "");
            hex = hex.Replace("\\", "");
            hex = hex.Replace(" ", "");
            if (hex.Length % 2 != 0)
            {
                hex += "20";//空格
            }
            // 需要将 hex 转换成 byte 数组。
            byte[] bytes = new byte[hex.Length / 2];

            // Each pair of characters is parsed as one hex byte, and any pair that is not hex
            // raises ArgumentException naming the hex parameter.
            for (int i = 0; i < bytes.Length; i++)
            {
                try
                {
                    // 每两个字符是一个 byte。
                    bytes[i] = byte.Parse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    // Rethrow an exception with custom message.
                    throw new ArgumentException("hex is not a valid hex number!", "hex");
                }
            }
            System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(encode);
            return encoding.GetString(bytes);
        }
        #endregion

        #region 数值与16进制的转换
        /// <summary>   
        /// 转2位16进制数   
        /// </summary>   
        public static string ConvertBit2Hex(byte[] bytes)
        {
            //bytes 为原始数据
            return BitConverter.ToString(bytes, 0).Replace("-", string.Empty);
        }

        //16进制转化为二进制
        public static byte[] ConvertHex2Bit(string hex)
        {
            // Each pair of characters becomes one byte, and integer division drops an odd final
            // character, so "ABC" gives {0xAB}. Lowercase digits are accepted, but a pair holding
            // a separator, such as "A-", makes Convert.ToInt32 throw FormatException.
            byte[] b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++)
            {
                int x = Convert.ToInt32(hex.Substring(i * 2, 2), 16);
                b[i] = (byte)x;
            }
            return b;
        }

        /// <summary>
        /// Tohex the specified intvalue and mods.
        /// </summary>
        /// <param name="intValue">Int value.</param>
        /// <param name="mod">Mod.</param>
        public static string IntToHex(int intValue, int mod)
        {
            // Builds the digits in base mod by repeated division, prepending each remainder.
            // Adding 55 maps remainders from 10 upward to 'A' onward, and adding 48 maps 0–9 to
            // '0'–'9'. 255 with mod 16 gives "FF", and 5 with mod 2 gives "101". Zero and negative
            // values never enter the loop and give an empty string.
            string result = string.Empty;
            int quotient = intValue;

            while (quotient > 0)
            {
                int remainder = quotient % mod;
                quotient = quotient / mod;
                char c;
                if (remainder >= 10)
                {
                    c = (char)(remainder + 55);
                }
                else
                {
                    c = (char)(remainder + 48);
                }
                result = c + result;

            }
            return result;
        }


        /// <summary>   
        /// 16进制转10进制  
        /// </summary >  
        ///  <param  ></param>  
        ///  <param  ></param>  
        ///  <returns  ></returns>  
        /// <code>  
        /// Int32 rgb = ConvertHelper.HexToInt("FFEEE9", 16);  
        ///</code>  
        public static Int32 HexToInt(string hexValue, int mod)
        {
            // Each character is upper-cased and valued as ch − 55 from 'A' upward or ch − 48 below
            // that, then multiplied by mod raised to its distance from the last character. "FF"
            // with mod 16 is 15·16 + 15 = 255. Characters are not checked, so 'G' counts as 16.
            int result = 0;
            for (int i = 0; i < hexValue.Length; i++)
            {
                int ch = char.ToUpperInvariant(hexValue[i]);
                if (ch >= 'A')
                {
                    result += Convert.ToInt32((ch - 55) * Math.Pow(mod, hexValue.Length - i - 1));
                }
                else
                {
                    result += Convert.ToInt32((ch - 48) * Math.Pow(mod, hexValue.Length - i - 1));
                }
            }
            return result;
        }

        //short2byte
        public static void ShortToHex(ref byte l, ref byte h, Int16 val)
        {
            // l gets the low byte and h the high byte. For negative values the arithmetic shift
            // still leaves the high byte in the low eight bits, so -1 gives 0xFF for both.
            l = (byte)(val & 0x00ff);
            h = (byte)(val >> 8);
        }
        #endregion

        #region 两16进制的字符串格式的数字转10进制
        /// <summary>
        /// 2个char型的16进制数转成int型的10进制数
        /// </summary>
        /// <param name="hbyte"></param>
        /// <param name="lbyte"></param>
        /// <returns></returns>
        public static byte BytesToHex(char hbyte, char lbyte)
        {
            // hbyte supplies the high nibble and lbyte the low one, in either letter case, so 'a'
            // and 'F' give 0xAF = 175. A character outside 0–9, a–f and A–F counts as 0 instead of
            // failing, so 'z' and '1' give 1.
            int hb = 0;
            int lb = 0;

            if (hbyte >= '0' && hbyte <= '9')
                hb = ((hbyte - '0') * 16);
            else if (hbyte >= 'a' && hbyte <= 'f')
                hb = ((hbyte - 'a' + 10) * 16);
            else if (hbyte >= 'A' && hbyte <= 'F')
                hb = ((hbyte - 'A' + 10) * 16);

            if (lbyte >= '0' && lbyte <= '9')
                lb = (lbyte - '0');
            else if (lbyte >= 'a' && lbyte <= 'f')
                lb = (lbyte - 'a' + 10);
            else if (lbyte >= 'A' && lbyte <= 'F')
                lb = (lbyte - 'A' + 10);
            return (byte)(hb + lb);
        }
        #endregion

        #region 数值前补零至指定长度
        /// <summary>
        /// 数值前补零，最后返回limitedLength长度的字符
        /// </summary>
        /// <param name="text">原始数值</param>
        /// <param name="limitedLength">需要补零的长度</param>
        /// <returns></returns>
        public static string RepairZero(string text, int limitedLength)
        {
            // Zeros are prepended until text reaches limitedLength, and longer text comes back
            // unchanged, not cut. "42" with 5 gives "00042", and "123456" with 3 gives "123456".
            string temp = "";
            for (int i = 0; i < limitedLength - text.Length; i++)
            {
                temp += "0";
            }
            temp += text;
            return temp;
        }
        #endregion

        #region 进制转换
        public static string ConvertBase(string value, int from, int to)
        {
            try
            {
                // Convert.ToInt32 and Convert.ToString accept only bases 2, 8, 10 and 16. Any
                // other base, invalid digits or overflow throws, and the catch returns "0".
                int intValue = Convert.ToInt32(value, from);  //先转成10进制
                string result = Convert.ToString(intValue, to);  //再转成目标进制
                // Binary results of three to seven digits are left-padded to eight, so "A" from
                // base 16 gives "00001010". One- or two-digit results and results longer than
                // eight stay as they are, so "1" stays "1".
                if (to == 2)
                {
                    int resultLength = result.Length;  //获取二进制的长度
                    switch (resultLength)
                    {
                        case 7:
                            result = "0" + result;
                            break;
                        case 6:
                            result = "00" + result;
                            break;
                        case 5:
                            result = "000" + result;
                            break;
                        case 4:
                            result = "0000" + result;
                            break;
                        case 3:
                            result = "00000" + result;
                            break;
                    }
                }
                return result;
            }
            catch
            {
                return "0";
            }
        }
        #endregion

        #region 字符串转换
        #region 字符串转换Bytes
        /// <summary>
        /// 字符串转换Bytes
        /// </summary>
        /// <param name="text"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static byte[] StringToBytes(string text, Encoding encoding)
        {
            return encoding.GetBytes(text);
        }

        /// <summary>
        /// Byte数组解码
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string BytesToString(byte[] bytes, Encoding encoding)
        {
            // This is the decoder the byte-array ToInt and ToFloat overloads use before parsing.
            return encoding.GetString(bytes);
        }
        #endregion

        #region 字符串转换特定Char数组
        /// <summary>    
        /// 将string转换为特定的char[]类型     
        /// </summary>   
        /// <param name=”s“>含有汉字的string</param>     
        /// <returns>数组</returns>  
        public static char[] StrToChars(string inStr, int inLen)
        {
            // The array always has inLen slots, and unused slots stay '\0', so "ab" with 4 gives
            // a, b, '\0', '\0'. A string longer than inLen makes CopyTo throw ArgumentException.
            char[] outChars = new char[inLen];
            inStr.ToCharArray().CopyTo(outChars, 0);
            return outChars;
        }

        /// <summary>
        /// 将char[]类型转换为正常的string
        /// </summary>
        /// <param name="inStr"></param>
        /// <returns></returns>
        public static string CharsToStr(char[] inStr)
        {
            string str = new string(inStr);
            // The text ends at the first '\0', which undoes StrToChars' padding. With no '\0' the
            // first 16 characters are taken, and an array shorter than 16 with no '\0' makes
            // Substring throw ArgumentOutOfRangeException.
            int length = str.IndexOf('\0', 0);
            if (length == -1)
                length = 16;
            return (str.Substring(0, length));
        }
        #endregion

        #region 转换为Base64


        /// <summary>
        /// 转换为Base64类型的字符串
        /// </summary>
        /// <param name="str"> </param>
        /// <returns></returns>
        public static string Base64Encode(string str)
        {
            byte[] barray;
            // Encoding.Default depends on the runtime and the system, so Base64Decode must run
            // with the same default encoding to get the text back.
            barray = Encoding.Default.GetBytes(str);
            return System.Convert.ToBase64String(barray);
        }

        /// <summary>
        /// Base64类型的字符串转换为正常字符串
        /// </summary>
        /// <param name="str"> </param>
        /// <returns></returns>
        public static string Base64Decode(string str) //解码
        {
            try
            {
                // Text that is not valid Base64 comes back unchanged. Ordinary text that happens
                // to be valid Base64, such as "abcd", is decoded instead.
                var barray = Convert.FromBase64String(str);
                return Encoding.Default.GetString(barray);
            }
            catch
            {
                //可能本身就不是Base64格式
                return str;
            }
        }

        #endregion
        #endregion

        #region 数字到金额中文大小写转换
        /// <summary>
        /// CmycurD
        /// 数字到金额中文大小写均格式转换
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string CmycurD(decimal num)
        {
            string digitWords = "零壹贰叁肆伍陆柒捌玖"; //0-9所对应的汉字 
            string unitWords = "万仟佰拾亿仟佰拾万仟佰拾元角分"; //数字位所对应的汉字 
            string digitText; //从原num值中取出的值 
            string numText; //数字的字符串形式 
            string result = ""; //人民币大写金额形式 
            int i; //循环变量 
            int length; //num的值乘以100的字符串长度 
            string digitWord; //数字的汉语读法 
            string unitWord = ""; //数字位的汉字读法 
            int nzero = 0; //用来计算连续的零值是几个 
            int digit; //从原num值中取出的值 

            // The sign is dropped, and the amount is rounded to fen (hundredths) with halves going
            // away from zero, so -1.005 becomes 1.01. Multiplying by 100 then gives an exact whole
            // number of fen, whose digits drive the rest of the method.
            num = Math.Round(Math.Abs(num), 2, MidpointRounding.AwayFromZero); //将num取绝对值并四舍五入取2位小数 
            numText = ((long)(num * 100)).ToString(); //将num乘100并转换成字符串形式 
            length = numText.Length; //找出最高位 
            // The unit table covers at most fifteen digits of fen, which means amounts below
            // 10,000,000,000,000 yuan. Longer amounts return the overflow text.
            if (length > 15)
            {
                return "溢出";
            }
            unitWords = unitWords.Substring(15 - length); //取出对应位数的unitWords的值。如：200.55,length为5所以unitWords=佰拾元角分 

            //循环取出每一位需要转换的值 
            for (i = 0; i < length; i++)
            {
                digitText = numText.Substring(i, 1); //取出需转换的某一位的值 
                digit = Convert.ToInt32(digitText); //转换为数字 
                // Positions are counted from the right: length − 3 is 元, length − 7 is 万, length −
                // 11 is 亿 and length − 15 is the leading 万. Zeros elsewhere are only counted in
                // nzero, and the next non-zero digit gets a single 零 in front, so 200.55 ("20055")
                // gives 贰佰元零伍角伍分.
                if (i != length - 3 && i != length - 7 && i != length - 11 && i != length - 15)
                {
                    //当所取位数不为元、万、亿、万亿上的数字时
                    if (digitText == "0")
                    {
                        digitWord = "";
                        unitWord = "";
                        nzero = nzero + 1;
                    }
                    else
                    {
                        if (digitText != "0" && nzero != 0)
                        {
                            digitWord = "零" + digitWords.Substring(digit, 1);
                            unitWord = unitWords.Substring(i, 1);
                            nzero = 0;
                        }
                        else
                        {
                            digitWord = digitWords.Substring(digit, 1);
                            unitWord = unitWords.Substring(i, 1);
                            nzero = 0;
                        }
                    }
                }
                else //该位是万亿，亿，万，元位等关键位 
                {
                    // At a group position, a zero after three or more zeros drops both digit and
                    // unit, which hides an all-zero 万 group. With fewer zeros, and fewer than 11
                    // digits, the unit is still written, so 100 ("10000") writes 元 after 壹佰 and
                    // ends as 壹佰元整.
                    if (digitText != "0" && nzero != 0)
                    {
                        digitWord = "零" + digitWords.Substring(digit, 1);
                        unitWord = unitWords.Substring(i, 1);
                        nzero = 0;
                    }
                    else
                    {
                        if (digitText != "0" && nzero == 0)
                        {
                            digitWord = digitWords.Substring(digit, 1);
                            unitWord = unitWords.Substring(i, 1);
                            nzero = 0;
                        }
                        else
                        {
                            if (digitText == "0" && nzero >= 3)
                            {
                                digitWord = "";
                                unitWord = "";
                                nzero = nzero + 1;
                            }
                            else
                            {
                                if (length >= 11)
                                {
                                    digitWord = "";
                                    nzero = nzero + 1;
                                }
                                else
                                {
                                    digitWord = "";
                                    unitWord = unitWords.Substring(i, 1);
                                    nzero = nzero + 1;
                                }
                            }
                        }
                    }
                }
                if (i == length - 11 || i == length - 3)
                {
                    //如果该位是亿位或元位，则必须写上 
                    unitWord = unitWords.Substring(i, 1);
                }
                result = result + digitWord + unitWord;

                if (i == length - 1 && digitText == "0")
                {
                    //最后一位（分）为0时，加上“整” 
                    result = result + '整';
                }
            }
            // A zero amount has the single digit "0", which the loop turns into 整 alone, so the
            // whole result is replaced here.
            if (num == 0)
            {
                result = "零元整";
            }
            return result;
        }
        /// <summary>
        /// CmycurD
        /// 数字到金额中文大小写均格式转换
        /// </summary>
        /// <param name="numstr"></param>
        /// <returns></returns>
        public static string CmycurD(string numstr)
        {
            try
            {
                // Convert.ToDecimal parses with the current culture and returns 0 for null, so
                // null gives 零元整. Text that does not parse, or that overflows decimal, returns the
                // non-numeric message instead of throwing.
                decimal num = Convert.ToDecimal(numstr);
                return CmycurD(num);
            }
            catch
            {
                return "非数字形式！";
            }
        }
        #endregion

        #region byte数组转IntPtr
        public static IntPtr BytesToIntptr(byte[] bytes)
        {
            // The returned block comes from AllocHGlobal and belongs to the caller, who must
            // release it with Marshal.FreeHGlobal; this method does not free it.
            int length = bytes.Length;
            IntPtr pnt = Marshal.AllocHGlobal(length);
            // 将byte[]拷贝到指针
            Marshal.Copy(bytes, 0, pnt, length);
            return pnt;
        }

        /// <summary>
        /// 指针转换byte[]
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="dataLen"></param>
        /// <returns></returns>
        public static byte[] IntptrToBytes(IntPtr buffer, int dataLen)
        {
            // Copies dataLen bytes out of buffer without freeing it, so buffer must point to at
            // least dataLen readable bytes.
            byte[] bytes = new byte[dataLen];
            Marshal.Copy(buffer, bytes, 0, dataLen);
            return bytes;
        }
        #endregion
    }
}
