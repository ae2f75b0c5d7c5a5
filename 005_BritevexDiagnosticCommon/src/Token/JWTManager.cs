/*
 * Signs and checks JSON Web Tokens with an X.509 certificate loaded from raw bytes, with or
 * without a password. GenerateToken and ValidateToken each build an X509SecurityKey from the held
 * certificate and share the fixed issuer and audience names. A token made by one manager therefore
 * validates against another built from the same certificate. A static helper reads a whole stream
 * into a byte array.
 */
using Microsoft.IdentityModel.Tokens;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;

namespace Britevex.Diagnostic.Common.Token
{
    public class JWTManager
    {
        #region Members
        /// <summary>
        /// The certificate whose key signs and verifies tokens; it is set only in the constructors.
        /// </summary>
        X509Certificate2 pfx;
        protected internal readonly string TokenIssuerName = "BriteVex";
        protected internal readonly string AudienceName = "SECURITYBriteVex";
        #endregion

        #region Constructors
        public JWTManager(byte[] rawData, string password)
        {
            pfx = new X509Certificate2(rawData, password);
        }

        public JWTManager(byte[] rawData)
        {
            pfx = new X509Certificate2(rawData);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads every byte of a stream into an exactly sized array. A seekable stream is read from
        /// position zero and its position is restored afterwards; a non-seekable one is read from
        /// where it stands. An empty stream gives a zero-length array.
        /// </summary>
        public static Byte[] ReadToEnd(System.IO.Stream stream)
        {
            long originalPosition = 0;

            if (stream.CanSeek)
            {
                originalPosition = stream.Position;
                stream.Position = 0;
            }

            try
            {
                byte[] readBuffer = new byte[32767];

                int totalBytesRead = 0;
                int bytesRead;

                while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;

                    // When the buffer fills, one extra byte is probed; if it exists, the buffer
                    // doubles. For example, 32767 bytes plus the probed byte leave 32768 bytes in
                    // a 65534-byte buffer, and reading resumes at that offset.
                    if (totalBytesRead == readBuffer.Length)
                    {
                        int nextByte = stream.ReadByte();
                        if (nextByte != -1)
                        {
                            byte[] temp = new byte[readBuffer.Length * 2];
                            Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                            Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                            readBuffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                byte[] buffer = readBuffer;
                // Trims the oversized buffer to the bytes actually read.
                if (readBuffer.Length != totalBytesRead)
                {
                    buffer = new byte[totalBytesRead];
                    Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                }
                return buffer;
            }
            finally
            {
                if (stream.CanSeek)
                {
                    stream.Position = originalPosition;
                }
            }
        }

        /// <summary>
        /// Produces a compact signed token with an empty identity, the shared issuer and audience,
        /// and an expiry 24 hours after the current UTC time. Signing with RSA-SHA256 needs the
        /// certificate's private key.
        /// </summary>
        public string GenerateToken()
        {
            // Create a JwtSecurityTokenHandler
            var tokenHandler = new JwtSecurityTokenHandler();

            // Load the security key
            var securityKey = new X509SecurityKey(pfx);

            // Create an identity to embed into the token
            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(),
                Issuer = TokenIssuerName,
                IssuedAt = Convert.ToDateTime(DateTime.Now),
                Audience = AudienceName,
                Expires = DateTime.UtcNow.AddHours(24),
                SigningCredentials = new SigningCredentials(securityKey, SecurityAlgorithms.RsaSha256Signature)
            };
            // Create the token
            var token = tokenHandler.CreateToken(tokenDescriptor);
            // return the token as a string
            return tokenHandler.WriteToken(token);
        }

        public bool ValidateToken(string token)
        {
            // Create a JwtSecurityTokenHandler
            var tokenHandler = new JwtSecurityTokenHandler();

            // Create a TokenValidationParameters

            var validationParameters = new TokenValidationParameters
            {
                ValidAudience = AudienceName,
                ValidIssuer = TokenIssuerName,
                IssuerSigningKey = new X509SecurityKey(pfx)
            };

            // Validate the incoming token
            SecurityToken validatedToken;
            // The handler throws on a bad signature, issuer, audience or lifetime, so those
            // failures reach the caller as exceptions rather than false.
            var validatedIdentity = tokenHandler.ValidateToken(token, validationParameters, out validatedToken);
            if (validatedIdentity == null)
                return false;
            if (validatedToken == null)
                return false;

            return true;
        }
        #endregion
    }
}
