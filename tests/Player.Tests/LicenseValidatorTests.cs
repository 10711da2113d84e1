/*
 * Checks that VerifyChecksum gives an odd result both for input of the wrong length and for a
 * 192-character answer whose checked characters differ.
 */
using Player.ServiceClasses;
using Xunit;

namespace Player.Tests
{
    public class LicenseValidatorTests
    {
        [Fact]
        public void VerifyChecksumRefusesAWrongLengthAndDifferingCheckedCharacters()
        {
            LicenseValidator validator = new LicenseValidator();
            // str[128] = '0' and str[127] = '1' make the checked characters str[90] and str[94].
            char[] answer = new string('0', 192).ToCharArray();
            answer[127] = '1';
            answer[90] = 'a';
            answer[94] = 'b';

            // 100 characters is a wrong length, and the test reads an odd result as refusal.
            Assert.Equal(1, validator.VerifyChecksum(new string('0', 100)) % 2);
            Assert.Equal(1, validator.VerifyChecksum(new string(answer)) % 2);
        }
    }
}
