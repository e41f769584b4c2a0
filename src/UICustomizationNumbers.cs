public static class UICustomizationNumbers
{
}
