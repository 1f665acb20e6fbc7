/*
 * Creates and checks 8-character invitation codes that carry their own checks: two 3-character
 * segments, each ending in a check character, plus 2 characters tied to the UTC day of year.
 * Generation and validation share one byte buffer, so any validation overwrites the last generated
 * bytes. A remembered code is reused while it still validates. Accepted codes are recorded so each
 * can be redeemed once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Draradex.Foundation.Base
{
    public class InvitationCodeGeneratorAndValidator : Service
    {
        private const int numberOfSegments = 2;
        private const int segmentByteLength = 3;
        private const int timeByteLenght = 2;
        /// <summary>
        /// 3 * 2 + 2 gives 8 characters per code.
        /// </summary>
        private const int codeByteLength = (segmentByteLength * numberOfSegments) + timeByteLenght;
        private const int alphanumericsCount = 62; //10 + 26 + 26
        /// <summary>
        /// Number of days, counting today, for which a code stays valid.
        /// </summary>
        private const int timeLimit = 3;

        private HashSet<string> usedCodes = new HashSet<string>();
        private string lastGeneratedCode = string.Empty;

        /// <summary>
        /// Holds generated bytes and is also overwritten with the characters of any code being
        /// validated.
        /// </summary>
        private byte[] generatedBytes = new byte[codeByteLength];
        private System.Random random = new System.Random();

        public InvitationCodeGeneratorAndValidator ()
        {

        }

        public void SetUsedCodes(ICollection<string> codes)
        {
            foreach(var code in codes)
            {
                usedCodes.Add(code);
            }
        }

        public ICollection<string> UsedCodes()
        {
            return usedCodes;
        }

        public void SetLastGeneratedCode(string code)
        {
            if(code==null)
            {
                code = string.Empty;
            }
            lastGeneratedCode = code;
        }

        public string LastGeneratedCode()
        {
            return lastGeneratedCode;
        }

        /// <summary>
        /// Validating lastGeneratedCode rewrites the shared buffer with its characters. A new code
        /// is made only when that check fails, for example when it is empty or older than the time
        /// limit.
        /// </summary>
        public string Generate()
        {
            if (InernalValidate(lastGeneratedCode) == CodeValidationResult.Valid)
            {
                return lastGeneratedCode;
            }

            lastGeneratedCode = InternalGenerate();

            return lastGeneratedCode;
        }

        public string InternalGenerate()
        {
            for (var index = 0; index < numberOfSegments; index++)
            {
                GenerateSegment(index);
            }
            GenerateTimeSection();


            // Every byte comes from ToASCIIByte, so the ASCII string is always 8 letters or
            // digits.
            return Encoding.ASCII.GetString(this.generatedBytes);
        }

        private void GenerateSegment(int segmentIndex)
        {
            var first = random.Next();
            var second = random.Next();


            var startIndex = segmentIndex * segmentByteLength;


            generatedBytes[startIndex] = ToASCIIByte(first);
            generatedBytes[startIndex + 1] = ToASCIIByte(second);
            // Check character: with 'A' (65) and 'b' (98), the sum 163 becomes 163 % 62 = 39,
            // which maps to 'd'.
            generatedBytes[startIndex + 2] = ToASCIIByte(generatedBytes[startIndex] + generatedBytes[startIndex + 1]);
        }

        /// <summary>
        /// Maps a non-negative value to one of 62 characters: 0–9 become '0'–'9', 10–35 become
        /// 'A'–'Z', and 36–61 become 'a'–'z'.
        /// </summary>
        private byte ToASCIIByte(int c)
        {
            c = (c % alphanumericsCount);

            byte byteChar = 0x58; //Contains some character if something went wrong!

            if (c <= 9)
                byteChar = (byte)(c + 48);
            else if (c <= 35)
                byteChar = (byte)(c + 65 - 10);
            else if (c <= 61)
                byteChar = (byte)(c + 97 - 36);

            return byteChar;
        }


        /// <summary>
        /// Must run after the segments, because it mixes bytes 0 and 1 into the time characters.
        /// For day 123 with byte 0 'A', (3 + 65) % 62 = 6 gives '6'.
        /// </summary>
        private void GenerateTimeSection()
        {
            var now = DateTime.UtcNow;
            int dayOfYear = now.DayOfYear;


            generatedBytes[6] = ToASCIIByte((dayOfYear % 10) + generatedBytes[0]);
            generatedBytes[7] = ToASCIIByte((dayOfYear / 10) + generatedBytes[1]);
        }

        /// <summary>
        /// The checks run in this order: null, the caller's own last code, then already redeemed
        /// codes. Only after that comes the structural check, and a Valid result records the code
        /// as used.
        /// </summary>
        public CodeValidationResult Validate(string code)
        {
            if (code == null)
            {
                return CodeValidationResult.Invalid;
            }

            if (lastGeneratedCode.Equals(code))
            {
                return CodeValidationResult.OwnnedKeyUsed;
            }
            if (IsCodeAlreadyUsed(code))
            {
               return CodeValidationResult.AlreadyUsed;
            }


            var result = InernalValidate(code);

            if (result == CodeValidationResult.Valid)
            {
                usedCodes.Add(code);
            }


            return result;
        }

        private CodeValidationResult InernalValidate(string code)
        {
            if (MonoEx.IsNullOrEmpty(code) || code.Length != codeByteLength)
            {
                return CodeValidationResult.Invalid;
            }
            for (var i = 0; i < code.Length; i++)
            {
                // Each character is copied into the shared buffer so the same byte arithmetic used
                // in generation can be repeated.
                generatedBytes[i] = Encoding.ASCII.GetBytes(code[i].ToString())[0];
            }
            for (var segmentIndex = 0; segmentIndex < numberOfSegments; segmentIndex++)
            {
                var startIndex = segmentIndex * segmentByteLength;
                var checkHashIndex = startIndex + 2; //0-based
                var calculatedCheckHash = ToASCIIByte(generatedBytes[startIndex] + generatedBytes[startIndex + 1]);
                // A mismatch means the characters were altered or mistyped, not that time has
                // passed.
                var isSegmentExpired = calculatedCheckHash != generatedBytes[checkHashIndex];
                if (isSegmentExpired)
                {
                    return CodeValidationResult.Invalid;
                }
            }

            return ValidateDate();
        }

        /// <summary>
        /// Recomputes the two time characters for today and each of the previous two days. Any
        /// match is Valid; otherwise the result is TimeExpired.
        /// </summary>
        private CodeValidationResult ValidateDate()
        {
            var checkTime = DateTime.UtcNow;

            var timesToCheck = timeLimit;

            for (int i = 0; i < timesToCheck; i++)
            {
                var dayOfYear = checkTime.DayOfYear;
                var index1 = ToASCIIByte((dayOfYear % 10) + generatedBytes[0]);
                var index2 = ToASCIIByte((dayOfYear / 10) + generatedBytes[1]);


                if (generatedBytes[6] == index1 && generatedBytes[7] == index2)
                {
                    return CodeValidationResult.Valid;
                }
                checkTime = checkTime.AddDays(-1); //one day before
            }


            return CodeValidationResult.TimeExpired;
        }

        private bool IsCodeAlreadyUsed(string code)
        {
            return usedCodes.Contains(code);
        }
    }
}
