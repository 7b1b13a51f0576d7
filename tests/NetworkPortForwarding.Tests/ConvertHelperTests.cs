/*
 * Unit tests for ConvertHelper's static conversions. They cover text cleanup, lenient number, bool
 * and date parsing that falls back to defaults, object and packed-struct serialization, byte-order
 * helpers, hex, base and Base64 text, GB2312 encoding, Chinese capital amounts and unmanaged
 * memory copies. Each test pins literal expected values, so a changed format, default or byte
 * order in ConvertHelper shows up as a failed assertion. Several tests need the GB2312 code page
 * to be available at run time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace NetworkPortForwarding.Tests
{
    /// <summary>
    /// 常用转换帮助类测试，每个用例对应 JOBS.md 的一项
    /// </summary>
    public class ConvertHelperTests
    {
        /// <summary>
        /// Encoding.GetEncoding throws if the code page is unavailable, and because this is a
        /// static initializer, that would fail every test in the class.
        /// </summary>
        private static readonly Encoding Gb2312 = Encoding.GetEncoding("gb2312");

        /// <summary>
        /// Pack = 1 removes the padding after Kind, so the marshalled size is 5 bytes: Kind, then
        /// Value in host order, which is little-endian on the expected byte arrays below.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct Record
        {
            public byte Kind;
            public int Value;
        }

        [Fact]
        public void StripsBlanksAndAGivenChar()
        {
            // Blanks are removed everywhere, not just at the ends, and null gives an empty string
            // rather than null.
            Assert.Equal("ab", ConvertHelper.ReMoveBlank(" a b "));
            Assert.Equal("", ConvertHelper.ReMoveBlank(null));
            Assert.Equal("abc", ConvertHelper.DeleteChar("a-b-c", '-'));
        }

        [Fact]
        public void ToIntOverloads()
        {
            // Spaces are stripped before parsing, so " 1 2 " reads as 12. "2.6" gives 3, not 2,
            // and empty text gives 0 instead of throwing.
            Assert.Equal(12, ConvertHelper.ToInt(" 1 2 "));
            Assert.Equal(3, ConvertHelper.ToInt("2.6"));
            Assert.Equal(0, ConvertHelper.ToInt(""));
            // The object overloads map null and DBNull to 0, the nullable overloads map null to 0,
            // and true becomes 1.
            Assert.Equal(7, ConvertHelper.ToInt((object)"7"));
            Assert.Equal(0, ConvertHelper.ToInt((object)null));
            Assert.Equal(0, ConvertHelper.ToInt(DBNull.Value));
            Assert.Equal(0, ConvertHelper.ToInt((int?)null));
            Assert.Equal(5, ConvertHelper.ToInt((short?)5));
            Assert.Equal(1, ConvertHelper.ToInt((bool?)true));
            var bytes = Encoding.ASCII.GetBytes("x123y");
            // Offset 1 and length 3 select "123" out of "x123y".
            Assert.Equal(123, ConvertHelper.ToInt(bytes, 1, 3));
            // The GB2312 character takes two bytes, so offset 2 skips it and length 2 reads "12"
            // with the given encoding.
            Assert.Equal(12, ConvertHelper.ToInt(Gb2312.GetBytes("中12"), 2, 2, Gb2312));
        }

        [Fact]
        public void ToFloatOverloads()
        {
            // The surrounding spaces are ignored, and unparsable text gives 0 rather than an
            // exception.
            Assert.Equal(2.5f, ConvertHelper.ToFloat(" 2.5 "));
            Assert.Equal(0f, ConvertHelper.ToFloat("abc"));
            Assert.Equal(1.5f, ConvertHelper.ToFloat(Encoding.ASCII.GetBytes("x1.5"), 1, 3));
            Assert.Equal(2.25f, ConvertHelper.ToFloat((decimal?)2.25m));
            Assert.Equal(0f, ConvertHelper.ToFloat((decimal?)null));
        }

        [Fact]
        public void ToFloatObjectGivesZeroForNull()
        {
            Assert.Equal(0f, ConvertHelper.ToFloat((object)null));
            Assert.Equal(1.5f, ConvertHelper.ToFloat((object)" 1.5 "));
        }

        [Fact]
        public void DatesFromTextAndTimeT()
        {
            // Empty text maps to 1899-12-30, the OLE Automation zero date, not DateTime.MinValue.
            Assert.Equal(new DateTime(1899, 12, 30), ConvertHelper.ToDateTime(""));
            Assert.Equal(new DateTime(2026, 12, 10, 8, 30, 0), ConvertHelper.ToDateTime("2026-12-10 08:30:00"));
            // 北京时间 1970-01-02 08:00 即 UTC 1970-01-02 00:00
            Assert.Equal(86400, ConvertHelper.DateTimeToTime_t(new DateTime(1970, 1, 2, 8, 0, 0)));
            // The reverse direction is expected to apply no eight-hour offset: 86400 seconds gives
            // 1970-01-02 00:00.
            Assert.Equal(new DateTime(1970, 1, 2), ConvertHelper.Time_tToDateTime(86400));
        }

        [Fact]
        public void ToBoolOverloads()
        {
            // "1" and " true " read as true, while "0" and unrecognised words like "yes" read as
            // false.
            Assert.True(ConvertHelper.ToBool("1"));
            Assert.False(ConvertHelper.ToBool("0"));
            Assert.True(ConvertHelper.ToBool(" true "));
            Assert.False(ConvertHelper.ToBool("yes"));
            Assert.True(ConvertHelper.ToBool(1));
            Assert.False(ConvertHelper.ToBool((bool?)null));
            Assert.True(ConvertHelper.ToBool((bool?)true));
        }

        [Fact]
        public void ObjectRoundTripsThroughBytes()
        {
            var list = new List<string> { "a", "中文" };
            // The bytes must restore an equal List<string>, non-ASCII items included, for the cast
            // and the equality check to pass.
            var back = (List<string>)ConvertHelper.BytesToObject(ConvertHelper.ObjectToBytes(list));
            Assert.Equal(list, back);
        }

        [Fact]
        public void StructRoundTripsThroughBytesAndShortArrayGivesNull()
        {
            var record = new Record { Kind = 1, Value = 0x01020304 };
            // Kind comes first, then Value 0x01020304 as 04 03 02 01, giving five bytes with no
            // padding.
            var expected = new byte[] { 0x01, 0x04, 0x03, 0x02, 0x01 };
            Assert.Equal(expected, ConvertHelper.StructToBytes(record));
            Assert.Equal(expected, ConvertHelper.RawSerialize(record));
            Assert.Equal(record, (Record)ConvertHelper.BytesToStruct(expected, typeof(Record)));
            Assert.Equal(record, (Record)ConvertHelper.RawDeserialize(expected, typeof(Record)));
            // Four bytes are fewer than the struct's five, so both deserializers are expected to
            // return null rather than throw.
            Assert.Null(ConvertHelper.BytesToStruct(new byte[4], typeof(Record)));
            Assert.Null(ConvertHelper.RawDeserialize(new byte[4], typeof(Record)));
        }

        [Fact]
        public void NumbersAndBytesInBothByteOrders()
        {
            // The same value 0x01020304 is written low byte first here and high byte first in the
            // next array.
            var little = new byte[] { 0x04, 0x03, 0x02, 0x01 };
            var big = new byte[] { 0x01, 0x02, 0x03, 0x04 };
            Assert.Equal(little, ConvertHelper.IntToBytes(0x01020304));
            Assert.Equal(0x01020304, ConvertHelper.BytesToInt(little));
            Assert.Equal(0x01020304, ConvertHelper.BytesToInt32(little));
            // A 3-byte input is too short for an Int32, and the result is expected to be 0, not an
            // exception.
            Assert.Equal(0, ConvertHelper.BytesToInt32(new byte[3]));
            Assert.Equal(0x01020304, ConvertHelper.LittleEndianInt32(little));
            Assert.Equal(little, ConvertHelper.Int32LittleEndian(0x01020304));
            Assert.Equal(0x01020304, ConvertHelper.BigEndianInt32(big));
            Assert.Equal(big, ConvertHelper.Int32BigEndian(0x01020304));
            Assert.Equal(new byte[] { 0x34, 0x12 }, ConvertHelper.ShortToBytes(0x1234));
            Assert.Equal(0x1234, ConvertHelper.BytesToShort(new byte[] { 0x34, 0x12 }));
            // ConvertBit2Short takes the high byte first: (0x12, 0x34) gives 0x1234.
            Assert.Equal(0x1234, ConvertHelper.ConvertBit2Short(0x12, 0x34));
            var longBytes = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 };
            Assert.Equal(longBytes, ConvertHelper.LongToBytes(0x0102030405060708));
            Assert.Equal(0x0102030405060708, ConvertHelper.BytesToLong(longBytes));
            byte l = 0, h = 0;
            // ShortToHex returns through its ref arguments, with the low byte 0x34 going into l
            // and the high byte 0x12 into h.
            ConvertHelper.ShortToHex(ref l, ref h, 0x1234);
            Assert.Equal(new byte[] { 0x34, 0x12 }, new[] { l, h });
        }

        [Fact]
        public void FileRoundTripsThroughBytes()
        {
            // GetTempFileName creates an empty file, so BytesToFile must overwrite an existing
            // file. The finally block removes it even when an assertion fails.
            var path = Path.GetTempFileName();
            try
            {
                var bytes = new byte[] { 0, 1, 2, 255 };
                ConvertHelper.BytesToFile(path, bytes);
                Assert.Equal(bytes, ConvertHelper.FileToBytes(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void HexText()
        {
            // The byte form is uppercase, with pairs separated by single spaces.
            Assert.Equal("0A FF", ConvertHelper.BytesToHex(new byte[] { 0x0A, 0xFF }));
            // With the flag false the output is lowercase and unseparated. With it true, bytes are
            // comma-separated, and "abc" is expected to come out with an extra 20 byte.
            Assert.Equal("d6d0cec4", ConvertHelper.StrToHex("中文", "gb2312", false));
            Assert.Equal("61,62,63,20", ConvertHelper.StrToHex("abc", "gb2312", true));
            // CR and LF are kept as their raw bytes.
            Assert.Equal("0d0a", ConvertHelper.StrToHex("\r\n", "gb2312", false));
            // Commas and spaces are both accepted between hex pairs.
            Assert.Equal("中文", ConvertHelper.HexToStr("d6,d0 ce c4", "gb2312"));
            // Non-hex digits must raise ArgumentException with ParamName "hex".
            var error = Assert.Throws<ArgumentException>(() => ConvertHelper.HexToStr("zz", "gb2312"));
            Assert.Equal("hex", error.ParamName);
            Assert.Equal("AB01", ConvertHelper.ConvertBit2Hex(new byte[] { 0xAB, 0x01 }));
            Assert.Equal(new byte[] { 0xAB, 0x01 }, ConvertHelper.ConvertHex2Bit("AB01"));
            Assert.Equal("FF", ConvertHelper.IntToHex(255, 16));
            // Hex parsing is case-insensitive.
            Assert.Equal(0xFFEEE9, ConvertHelper.HexToInt("FFEEE9", 16));
            Assert.Equal(0xFFEEE9, ConvertHelper.HexToInt("ffeee9", 16));
            // Two hex digit characters combine high digit first: 'f', '0' gives 0xF0.
            Assert.Equal(0xF0, ConvertHelper.BytesToHex('f', '0'));
        }

        [Fact]
        public void NumberText()
        {
            // RepairZero left-pads with zeros up to the given length.
            Assert.Equal("007", ConvertHelper.RepairZero("7", 3));
            // Base-2 output is padded to eight digits (5 gives 00000101), while base-16 output is
            // lowercase and unpadded. Input that is invalid in its base, like "zz", yields "0".
            Assert.Equal("00000101", ConvertHelper.ConvertBase("5", 10, 2));
            Assert.Equal("ff", ConvertHelper.ConvertBase("255", 10, 16));
            Assert.Equal("0", ConvertHelper.ConvertBase("zz", 16, 10));
        }

        [Fact]
        public void StringsBytesAndCharArrays()
        {
            var bytes = ConvertHelper.StringToBytes("中", Gb2312);
            Assert.Equal(new byte[] { 0xD6, 0xD0 }, bytes);
            Assert.Equal("中", ConvertHelper.BytesToString(bytes, Gb2312));
            // StrToChars pads with '\0' up to the requested length, and CharsToStr leaves those
            // null characters out.
            var chars = ConvertHelper.StrToChars("ab", 4);
            Assert.Equal(new[] { 'a', 'b', '\0', '\0' }, chars);
            Assert.Equal("ab", ConvertHelper.CharsToStr(chars));
        }

        [Fact]
        public void Base64AndTextThatIsNotBase64()
        {
            Assert.Equal("YWJj", ConvertHelper.Base64Encode("abc"));
            Assert.Equal("abc", ConvertHelper.Base64Decode("YWJj"));
            // Text that is not valid Base64 comes back unchanged instead of throwing.
            Assert.Equal("not base64!", ConvertHelper.Base64Decode("not base64!"));
        }

        [Fact]
        public void AmountInChineseCapitals()
        {
            // For 10010.05, the run of zeros between 万 and 拾 collapses to one 零, and the zero jiao
            // before 伍分 is written as 零. Zero gives 零元整, the string overload parses "100", and
            // non-numeric text returns a message rather than throwing.
            Assert.Equal("壹万零壹拾元零伍分", ConvertHelper.CmycurD(10010.05m));
            Assert.Equal("零元整", ConvertHelper.CmycurD(0m));
            Assert.Equal("壹佰元整", ConvertHelper.CmycurD("100"));
            Assert.Equal("非数字形式！", ConvertHelper.CmycurD("中文"));
        }

        [Fact]
        public void UnmanagedMemoryRoundTrips()
        {
            var bytes = new byte[] { 1, 2, 3 };
            // The caller owns the unmanaged block BytesToIntptr returns. The test releases it with
            // Marshal.FreeHGlobal in finally, so the copy must come from an allocation that
            // FreeHGlobal can free.
            var pointer = ConvertHelper.BytesToIntptr(bytes);
            try
            {
                Assert.Equal(bytes, ConvertHelper.IntptrToBytes(pointer, bytes.Length));
            }
            finally
            {
                Marshal.FreeHGlobal(pointer);
            }
        }
    }
}
