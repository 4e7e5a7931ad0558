/*
 * Serializable holder for the three mask variant indices, eye, pattern and cosmetic, set together
 * by the constructor.
 */
using System;

[System.Serializable]
public class MaskData
{
    public int eyeIndex;
    public int patternIndex;
    public int cosmeticIndex;

    public MaskData(int eye, int pattern, int cosmetic)
    {
        eyeIndex = eye;
        patternIndex = pattern;
        cosmeticIndex = cosmetic;
    }
}
