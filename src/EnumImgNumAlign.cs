/// <summary>ImgNumProp.align as UIImgNumText lays the digits out: 0 centred, 1 from the left, 2 to the right.</summary>
public enum EnumImgNumAlign
{
    LEFT = 1,
}
