/*
 * Sets a material's alpha from a 0–255 value and keeps its RGB; for example 128 becomes about
 * 0.50.
 */
using UnityEngine;

public static class MaterialExtension
{
    // 재질의 알파값을 0~255 로 설정
    public static void SetAlpha(this Material material, float alpha)
    {
        Color temp_color = material.color;
        temp_color.a = alpha / 255f;
        material.color = temp_color;
    }
}
