/*
 * Holds a fixed byte payload and two companion values, and exposes them through one static method
 * that passes all three to a shared helper and returns its result. The class keeps no instance
 * state. The fields are set once when the type is first initialized and are read together on every
 * call.
 */
using System;

namespace UnityEngine.Purchasing.Security
{
    public class AppleTangle
    {
        public AppleTangle() { }
        /// <summary>
        /// Each call runs the helper again on the same three fields. The helper always receives
        /// data, order and key as the one matched set defined here.
        /// </summary>
        public static byte[] Data() { return Obfuscator.DeObfuscate(data, order, key); }
        /// <summary>
        /// Decoded from Base64 during static initialization. A malformed string would throw
        /// FormatException, which surfaces as TypeInitializationException on the first access to
        /// the class.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("C0RNC19DTgtfQ05FC0pbW0dCSEpSC0pYWF5GTlgLSkhITltfSkVIToCIWrlseH7qhARqmNPQyFvmzYhnHhkaHxsYHXE8JhgeGxkbEhkaHxvrSBhc3BEsB33A8SQKJfGRWDJknhupL5AbqSiIiygpKikpKikbJi0iblU0Z0B7vWqi719JIDuoaqwYoaodsmcGU5zGp7D32Fyw2V35XBtk6gVrjdxsZlQjdRs0LSh+NggvMxs9pFiqS+0wcCIEuZnTb2PbSxO1Pt4vLTgpfngaOBs6LSh+LyE4IWpbW19CTUJISl9OC0lSC0pFUgtbSllfFg1MC6EYQdwmqeT1wIgE0nhBcE8uKyipKiQrG6kqISmpKiorz7qCIuIyWd52Jf5UdLDZDiiRfqRmdibaD8nA+pxb9CRuygzh2kZTxsyePDxbR04LaE5ZX0JNQkhKX0JERQtqXjS68DVse8AuxnVSrwbAHYl8Z37HURupKl0bJS0ofjYkKirULy8oKSpfQ0RZQl9SGj0bPy0ofi8oOCZqW6s/APtCbL9dItXfQKYFa43cbGZUvrVRJ49soHD/PRwY4O8kZuU/QvoNGw8tKH4vIDg2altbR04LaE5ZX5wwlrhpDzkB7CQ2nWa3dUjjYKs8LRskLSh+NjgqKtQvLhsoKirUGzZMpCOfC9zghwcLRFudFCobp5xo5KAyovXSYEfeLIAJGynDMxXTeyL4GzotKH4vITghaltbR04LYkVIBRpi8120GD9Oily/4gYpKCorKoipKnlOR0JKRUhOC0RFC19DQlgLSE5ZI3UbqSo6LSh+NgsvqSojG6kqLxtJR04LWF9KRU9KWU8LX05ZRlgLSiYtIgGtY63cJioqLi4rKKkqKit3Tx4IPmA+cjaYv9zdt7Xke5Hqc3uV31iwxflPJOBSZB/ziRXSU9RA4wtKRU8LSE5ZX0JNQkhKX0JERQtbQk1CSEpfQkRFC2peX0NEWUJfUhpFTwtIREVPQl9CREVYC0RNC15YTkdOC2JFSAUaDRsPLSh+LyA4NmpbPRs/LSh+Lyg4JmpbW0dOC3lERF+eEYbfJCUruSCaCj0FX/4XJvBJPVxcBUpbW0dOBUhERgRKW1tHTkhKNK6orjCyFmwc2YKwa6UH/5q7OfNyjC4iVzxrfTo1X/icoAgQbIj+RKkqKy0iAa1jrdxITy4qG6rZGwEtVGqDs9L64U23D0A6+4iQzzAB6DRZSkhfQkhOC1hfSl9ORk5FX1gFGyMALSouLiwpKj01Q19fW1gRBARcLMdWEqigeAv4E++alLFkIUDUANcYHXEbSRogGyItKH4vLTgpfngaOCS2FtgAYgMx49XlnpIl8nU3/eAWLSh+NiUvPS8/APtCbL9dItXfQKYBrWOt3CYqKi4uKxtJGiAbIi0ofltHTgt5RERfC2hqGzU8JhsdGx8Zg/dVCR7hDv7yJP1A/4kPCDrciocLaGobqSoJGyYtIgGtY63cJioqKgcLSE5ZX0JNQkhKX04LW0RHQkhSBBuq6C0jAC0qLi4sKSkbqp0xqpjyHVTqrH7yjLKSGWnQ8/5atVWKeZobc8dxLxmnQ5ikNvVOWNRMdU6Xe4Gh/vHP1/siLBybXl4K");
        private static int[] order = new int[] { 41,40,24,7,57,41,25,48,31,55,24,39,56,14,19,53,57,53,28,41,32,28,24,59,29,28,57,55,55,38,33,42,47,47,50,45,39,43,48,56,59,56,49,52,50,53,46,53,51,49,51,53,59,55,54,56,56,59,58,59,60 };
        /// <summary>
        /// Passed unchanged as the helper's third argument.
        /// </summary>
        private static int key = 43;
    }
}
