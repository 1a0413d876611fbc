/*
 * Saved state of one trailer: its type and its load, up to MaxCapacity.
 */
using System;

[Serializable]
public class PlayerTrailer
{
    public TraktorInstrumentType type;
    public int Capacity;
    public int MaxCapacity = 20;
}
