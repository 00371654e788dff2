/*
 * Defines print outcome codes with explicit numeric values, and the kind of printer a job goes to,
 * where None is zero.
 */
namespace IxdaVik.lanbeZa.Printer.Models
{
    public enum PrintState
    {
        Running = 200,
        ParseError = 400,
        PrintFail = 404,

        ConnectionFail = 500,
        LoginFail = 501,

        EmptyField = 401,
    }

    public enum PrintType
    {
        None = 0,
        Receipt = 1,
        Kitchen = 2,
        DineIn = 3
    }
}
