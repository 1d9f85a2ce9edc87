/*
 * Resolves a standard block call by name and hands it to the block compiler, passing the buffer by
 * reference along with the offset, line and file path.
 */
using System;
using System.Linq;

namespace Calbedor.Net.Classes.Compilers.StandardBlocks
{
    class StandardBlocksParser
    {
        public static int Parse(string funcName, string funcArgs, ref byte[] buf, int bufOffset, int line, string filePath, Function parentFunction)
        {
            // Matching is exact and case-sensitive; if two blocks share a name, the first one
            // listed wins.
            var block = CBlocks.Blocks.FirstOrDefault(x => x.Name == funcName);
            if (block == null)
            {
                CompilerError.AddError(new CompilerError()
                {
                    Location = CompilerError.ErrorLocation.Logic,
                    Type = CompilerError.ErrorType.CompilerError,
                    Severity = CompilerError.ErrorSeverity.Error,
                    Line = line,
                    FilePath = filePath,
                    Message = "Ошибка имени стандартного блока - " + funcName,
                });

                // An unknown name records the error and returns -1 without touching the buffer.
                return -1;
            }
            // Returns the block compiler's result unchanged.
            return BlockCompiler.Complie(block, funcArgs, ref buf, bufOffset, line, filePath, parentFunction);
        }
    }
}
