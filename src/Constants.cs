namespace IxdaVik.lanbeZa.Printer
{
    public static class Constants
    {
        // The store service; the stand-in in stubs/StoreServer listens here.
        public const string Production = "http://localhost:5080";
    }
}
