/*
 * Holds at most one pending key as an MSB/LSB byte pair, which Add writes and Get reads under one
 * shared lock. Add ignores the pair 0,0 and overwrites any key that has not been read yet instead
 * of queuing it. Get returns a copy of the pending key and empties the slot, or returns 0,0 when
 * nothing is pending, so 0,0 means no key.
 */
using System;
using System.Collections.Generic;

namespace LibM5Display
{
    public class ClassGestioneTasti
    {
        private List<classkey> _l;
        private object lockobj;

        public class classkey
        {
            public byte vfByteKeyMSB = 0;
            public byte vfByteKeyLSB = 0;

            public classkey(byte vfByteKeyMSB, byte vfByteKeyLSB)
            {
                this.vfByteKeyMSB = vfByteKeyMSB;
                this.vfByteKeyLSB = vfByteKeyLSB;
            }
        }

        public ClassGestioneTasti()
        {
            _l = new List<classkey>();
            lockobj = new object();
        }

        public classkey Get()
        {
            try
            {
                lock (lockobj)
                {
                    if (_l.Count > 0)
                    {
                        // A new object is handed out so the caller never holds the instance stored
                        // in the list.
                        var k = new classkey(_l[0].vfByteKeyMSB, _l[0].vfByteKeyLSB);
                        _l.RemoveAt(0);
                        return k;
                    }
                    return new classkey(0, 0);
                }
            }
            catch (Exception ex)
            {
            }

            // Reached only if the locked block throws, in which case the caller gets null instead
            // of a key.
            return default;
        }

        public void Add(byte vfByteKeyMSB, byte vfByteKeyLSB)
        {
            try
            {
                // 0,0 is the value Get uses for an empty slot, so storing it would look like no
                // key.
                if (vfByteKeyMSB == 0 && vfByteKeyLSB == 0)
                    return;
                lock (lockobj)
                {
                    if (_l.Count == 0)
                    {
                        _l.Add(new classkey(vfByteKeyMSB, vfByteKeyLSB));
                        return;
                    }

                    // When a key is already pending, the newer key replaces it, so the list never
                    // grows past one entry.
                    _l[0] = new classkey(vfByteKeyMSB, vfByteKeyLSB);
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
