using System;

namespace MeltaZo.Encrypto.Configuration.Utilities
{
    /// <summary>
    /// Rates a pass phrase by its length and by how many kinds of character it mixes.
    /// </summary>
    public static class PasswordVerify
    {
        public static PasswordStrength DetermineStrength(string password)
        {
            if (String.IsNullOrEmpty(password))
                return PasswordStrength.Unrated;

            bool lower = false, upper = false, digit = false, other = false;
            foreach (char ch in password)
            {
                if (Char.IsLower(ch))
                    lower = true;
                else if (Char.IsUpper(ch))
                    upper = true;
                else if (Char.IsDigit(ch))
                    digit = true;
                else
                    other = true;
            }
            int kinds = (lower ? 1 : 0) + (upper ? 1 : 0) + (digit ? 1 : 0) + (other ? 1 : 0);

            // One point for each kind beyond the first and one for each length step: 8, 12 and
            // 16 characters. Under 6 characters the phrase is weak whatever it mixes.
            if (password.Length < 6)
                return PasswordStrength.Weak;
            int score = (kinds - 1) + (password.Length >= 8 ? 1 : 0) + (password.Length >= 12 ? 1 : 0) + (password.Length >= 16 ? 1 : 0);

            if (score >= 5)
                return PasswordStrength.Best;
            if (score >= 3)
                return PasswordStrength.Strong;
            if (score >= 2)
                return PasswordStrength.Medium;
            return PasswordStrength.Weak;
        }
    }
}
