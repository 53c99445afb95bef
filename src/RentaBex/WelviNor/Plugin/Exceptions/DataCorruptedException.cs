/*
 * Thrown when game data received from the server can't be read back into a valid state.
 */
using System;

namespace RentaBex.WelviNor.Plugin.Exceptions
{
    public class DataCorruptedException : Exception
    {
    }
}
