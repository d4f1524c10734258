using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Crypto
{
    //Callback function used to provide the progress info.
    //It should receive progress type, max and current progress information
    public delegate void CryptoProgressCallBack(int nType, int nMax, int nCurrent);

    public class CryptoHelpException:ApplicationException
    {
        public CryptoHelpException(string msg):base(msg)
        {}
    }
 
    //Implements symmetric Encryption&Decription
    public class CryptoHelp
    {
        /// <summary>
        /// The length and this tag are the first 16 bytes of plaintext, which is exactly one AES
        /// block. A wrong key therefore shows up as a tag mismatch before any data is written.
        /// </summary>
        const ulong ulMagicTag=18158797384510146255;
        /// <summary>
        /// 131072 bytes. Decryption splits the stored length by this size, so 300000 bytes gives 2
        /// full chunks (262144) plus a remainder of 37856.
        /// </summary>
        const int nBufferSize=1024*128;   //128K
        /// <summary>
        /// One shared generator supplies the random IV and salt for every file.
        /// </summary>
        static RandomNumberGenerator rng=new RNGCryptoServiceProvider();

        //Compare two byte arrays. 
        //Return true if they are equal, false Otherwise.
        static private bool ByteArrayCmp(byte[] a,byte[] b)
        {
            // Arrays of different length are never equal, and their bytes are not examined.
            if(a.Length==b.Length)
            {
                for(int i=0;i<a.Length;i++)
                {
                    if(a[i]!=b[i]) return false;                    
                }
                return true;
            }
            return false;
        }

        //Create a symmetric algorithm.
        //We are using AES.
        //The characteristics of this algorithm are:
        //	1.The encryption method is CBC, Cypher Block Chaining.
        //	2.It will use blocks of 128 bits.
        //	3.The Padding mode is PKCS7.
        //	4.Derive a 256-bit key from the provided password and using Salt as the 
        //      seed data for the key derivation.
        static private SymmetricAlgorithm GetAlgorithm(string password,byte[] Salt)
        {             
            // The key depends on both password and salt, so decryption must use the salt stored in
            // the file header.
            PasswordDeriveBytes pdb=new PasswordDeriveBytes(password,Salt,"SHA256",1000);
            SymmetricAlgorithm algo=Rijndael.Create();
            // The key size is set before assigning the key. 32 derived bytes make 256 bits. Block
            // size and CBC mode are the Rijndael defaults.
            algo.KeySize=256;
            algo.Key=pdb.GetBytes(32);
            algo.Padding=PaddingMode.PKCS7;

            return algo;
        }

        static private byte[] GetRandomBytes(int length)
        {
            byte[] result=new byte[length];
            rng.GetBytes(result);
                return result;
        }

        //Read up to count bytes, stopping early only at end of stream.
        static private int ReadFull(Stream s, byte[] buffer, int count)
        {
            int total = 0;
            int n;
            while (total < count && (n = s.Read(buffer, total, count - total)) > 0)
                total += n;
            return total;
        }

        public CryptoHelp()
        {}

        /// <summary>
        /// Output layout: IV (16 bytes) and salt (16 bytes) in clear, then encrypted: Int64 length,
        /// UInt64 tag, data, SHA256 of the data (32 bytes).
        /// </summary>
        public static void EncryptFile(string inFile, string outFile,
                                       string password, CryptoProgressCallBack callback)
        {
            using (FileStream inFileStream = File.OpenRead(inFile))
            using (FileStream outFileStream = File.Create(outFile))
            {
                long lFileLen = inFileStream.Length;
                // Progress counts plaintext bytes against the input length.
                int nProggressMax = (int)lFileLen;

                byte[] StreamBuffer = new byte[nBufferSize];
                int bytesRead = -1;
                int bytesReadTotal = 0;

                // A fresh IV and salt per file mean the same input and password give different
                // output each time.
                byte[] IV = GetRandomBytes(16);
                byte[] Salt = GetRandomBytes(16);

                SymmetricAlgorithm algo = GetAlgorithm(password, Salt);
                algo.IV = IV;

                //Write IV and salt
                outFileStream.Write(IV, 0, IV.Length);
                // The IV is written before the salt. The decrypt methods read them back in this
                // order.
                outFileStream.Write(Salt, 0, Salt.Length);

                //Create sha256 for this file.
                HashAlgorithm sha256 = SHA256.Create();

                using (CryptoStream outStreamEncrypted =
                            new CryptoStream(outFileStream, algo.CreateEncryptor(), CryptoStreamMode.Write))
                using (CryptoStream sha256Stream =
                            new CryptoStream(Stream.Null, sha256, CryptoStreamMode.Write))
                {
                    //First write lFileLen to the 
                    //encrypted stream
                    BinaryWriter bw = new BinaryWriter(outStreamEncrypted);
                    // The length must come before the tag. The decrypt methods read them as
                    // ReadInt64 then ReadUInt64.
                    bw.Write(lFileLen);
                    bw.Write(ulMagicTag);

                    //Now write the file data.
                    while ((bytesRead = inFileStream.Read(StreamBuffer, 0,
                                      StreamBuffer.Length)) != 0)
                    {
                        outStreamEncrypted.Write(StreamBuffer, 0, bytesRead);
                        // The hash covers only the file data, not the length or tag.
                        sha256Stream.Write(StreamBuffer, 0, bytesRead);
                        bytesReadTotal += bytesRead;

                        callback(0, nProggressMax, bytesReadTotal);
                    }

                    //Close sha256Stream
                    sha256Stream.Flush();
                    // Closing finalizes the hash. sha256.Hash is only complete after this.
                    sha256Stream.Close();

                    //Append SHA256 to the end of the file
                    //which is also encrypted.
                    byte[] hash = sha256.Hash;
                    // The hash goes after the data inside the encrypted stream. Closing writes the
                    // final padded block and also closes outFileStream.
                    outStreamEncrypted.Write(hash, 0, hash.Length);
                    outStreamEncrypted.Flush();
                    outStreamEncrypted.Close();
                }
            }
        }

        public static void DecryptFile(string inFile, string outFile,
                                       string password, CryptoProgressCallBack callback)
        {
            using (FileStream inFileStream = File.OpenRead(inFile))
            using (FileStream outFileStream = File.Create(outFile))
            {
                // Progress here is measured against the encrypted file size.
                int nProggressMax = (int)inFileStream.Length;

                byte[] StreamBuffer = new byte[nBufferSize];
                int bytesRead = -1;
                long bytesReadTotal = 0;
                int bytesReadInt = 0;

                byte[] IV = new byte[16];
                // Mirrors the encrypt order: 16 bytes of IV, then 16 bytes of salt, both
                // unencrypted.
                inFileStream.Read(IV, 0, 16);
                byte[] Salt = new byte[16];
                inFileStream.Read(Salt, 0, 16);

                //Get the algorithm for decrypting the file
                SymmetricAlgorithm algo = GetAlgorithm(password, Salt);
                algo.IV = IV;
                // Counts the 32 header bytes already consumed, so progress is measured against the
                // whole encrypted file size.
                bytesReadInt = 32;

                //The file length to be read from file.
                long lFileLen = -1;

                //Create sha256 for this file.
                HashAlgorithm sha256 = SHA256.Create();

                using (CryptoStream inStreamDecrypted =
                            new CryptoStream(inFileStream, algo.CreateDecryptor(),
                                             CryptoStreamMode.Read))
                using (CryptoStream sha256Stream =
                            new CryptoStream(Stream.Null, sha256, CryptoStreamMode.Write))
                {
                    //Read out the length of the file
                    BinaryReader br = new BinaryReader(inStreamDecrypted);
                    lFileLen = br.ReadInt64();
                    ulong ulTag = br.ReadUInt64();
                    if (ulMagicTag!=ulTag)
                        throw new CryptoHelpException("Cannot decrypt this file. Password is wrong.");

                    //Read the file in in chunks
                    long l = lFileLen / nBufferSize;
                    long l2 = lFileLen % nBufferSize;
                    for (int i = 0; i < l; i++)
                    {
                       bytesRead = ReadFull(inStreamDecrypted, StreamBuffer,
                                              StreamBuffer.Length);
                       outFileStream.Write(StreamBuffer, 0, bytesRead);
                       sha256Stream.Write(StreamBuffer, 0, bytesRead);
                       bytesReadInt += bytesRead;
                       bytesReadTotal += bytesRead;
                       callback(0, nProggressMax, bytesReadInt);
                    }

                    if (l2 > 0)
                    {
                        //the left-over bytes
                        bytesRead = ReadFull(inStreamDecrypted, StreamBuffer, (int)l2);
                        outFileStream.Write(StreamBuffer, 0, bytesRead);
                        sha256Stream.Write(StreamBuffer, 0, bytesRead);
                        bytesReadInt += bytesRead;
                        bytesReadTotal += bytesRead;
                        callback(0, nProggressMax, bytesReadInt);
                    }

                    
                    //Close sha256Stream and Decrypted Stream
                    sha256Stream.Flush();
                    sha256Stream.Close();

                    // The output file is complete and closed before the hash is checked. A
                    // mismatch throws after it has been written.
                    outFileStream.Flush();
                    outFileStream.Close();

                    //Get the hash of file we read.
                    byte[] hash = sha256.Hash;
                    // 256 / 8 = 32 bytes.
                    byte[] hashOld = new byte[sha256.HashSize / 8];

                    //Read the hash if the file
                    int l3 = ReadFull(inStreamDecrypted, hashOld, hashOld.Length);
                    //Compare the hash of the file we are
                    //reading with the hash we read out from
                    //the original file before encryption.
                    if ((hashOld.Length != l3) || !ByteArrayCmp(hash, hashOld))
                        throw new CryptoHelpException("Cannot decrypt this file. Password is wrong.");
                }

                // The data bytes read must equal the length stored in the header.
                if (bytesReadTotal != lFileLen) throw new CryptoHelpException("Bad Crypto file."); ;
            }
        }
        /// <summary>
        /// This works like DecryptFile but collects the data in memory. The caller owns the
        /// returned stream.
        /// </summary>
        public static MemoryStream DecryptFileToStream(string inFile,
                                               string password, CryptoProgressCallBack callback)
        {
            MemoryStream memStream = new MemoryStream();
            using (FileStream inFileStream = File.OpenRead(inFile))
            {
                int nProggressMax = (int)inFileStream.Length;

                byte[] StreamBuffer = new byte[nBufferSize];
                int bytesRead = -1;
                int bytesReadTotal = 0;
                int bytesReadInt = 0;

                byte[] IV = new byte[16];
                inFileStream.Read(IV, 0, 16);
                byte[] Salt = new byte[16];
                inFileStream.Read(Salt, 0, 16);

                //Get the algorithm for decrypting the file
                SymmetricAlgorithm algo = GetAlgorithm(password, Salt);
                algo.IV = IV;
                bytesReadInt = 32;

                //The file length to be read from file.
                long lFileLen = -1;

                //Create sha256 for this file.
                HashAlgorithm sha256 = SHA256.Create();

                using (CryptoStream inStreamDecrypted =
                            new CryptoStream(inFileStream, algo.CreateDecryptor(),
                                             CryptoStreamMode.Read))
                using (CryptoStream sha256Stream =
                            new CryptoStream(Stream.Null, sha256, CryptoStreamMode.Write))
                {
                    //Read out the length of the file
                    BinaryReader br = new BinaryReader(inStreamDecrypted);
                    lFileLen = br.ReadInt64();
                    ulong ulTag = br.ReadUInt64();
                    if (ulMagicTag != ulTag)
                        throw new CryptoHelpException("Cannot decrypt this file. Password is wrong.");

                    //Read the file in in chunks
                    long l = lFileLen / nBufferSize;
                    long l2 = lFileLen % nBufferSize;
                    for (int i = 0; i < l; i++)
                    {
                        bytesRead = ReadFull(inStreamDecrypted, StreamBuffer,
                                               StreamBuffer.Length);
                        memStream.Write(StreamBuffer, 0, bytesRead);
                        sha256Stream.Write(StreamBuffer, 0, bytesRead);
                        bytesReadInt += bytesRead;
                        bytesReadTotal += bytesRead;
                        callback(0, nProggressMax, bytesReadInt);
                    }

                    if (l2 > 0)
                    {
                        //the left-over bytes
                        bytesRead = ReadFull(inStreamDecrypted, StreamBuffer, (int)l2);
                        memStream.Write(StreamBuffer, 0, bytesRead);
                        sha256Stream.Write(StreamBuffer, 0, bytesRead);
                        bytesReadInt += bytesRead;
                        bytesReadTotal += bytesRead;
                        callback(0, nProggressMax, bytesReadInt);
                    }


                    //Close sha256Stream and Decrypted Stream
                    sha256Stream.Flush();
                    sha256Stream.Close();

                    //Get the hash of file we read.
                    byte[] hash = sha256.Hash;
                    byte[] hashOld = new byte[sha256.HashSize / 8];

                    //Read the hash if the file
                    int l3 = ReadFull(inStreamDecrypted, hashOld, hashOld.Length);
                    //Compare the hash of the file we are
                    //reading with the hash we read out from
                    //the original file before encryption.
                    if ((hashOld.Length != l3) || !ByteArrayCmp(hash, hashOld))
                        throw new CryptoHelpException("Cannot decrypt this file. Password is wrong.");
                }

                if (bytesReadTotal != lFileLen) throw new CryptoHelpException("Bad Crypto file."); ;
            }
            // After the writes, Position is at the end. A caller must rewind before reading.
            return memStream;
        }
    }
}
