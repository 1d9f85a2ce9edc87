/*
 * Tests the compiler's error messages and its successful output on small programs written here,
 * using the shared app fixture. The constructor saves the RAM int and FRAM float counts, the
 * controller key and both code texts, and Dispose puts them back and clears compiler errors. This
 * way tests in the "App" collection do not see each other's changes. The Compile helper loads the
 * two texts into MainForm.Compiler and runs it on the UI thread. The theories check the message,
 * line and location of the first reported error.
 */
using System;
using System.Linq;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Compilers.StandardBlocks;
using Xunit;

namespace Calbedor.Net.Tests
{
    /// <summary>The compiler's rules and error paths (Compiler.Compile and Upload_V2 on programs written here).</summary>
    [Collection("App")]
    public class CompilerRulesTests : IDisposable
    {
        private const string Start = "void start()\n{\n}\n";
        private readonly AppFixture app;
        private readonly int ints, floats;
        private readonly Controllers key = MainForm.ControllerKey;
        private readonly string calbedor, logic;
        private readonly CompileTests.Tables tables = new CompileTests.Tables();

        /// <summary>
        /// The text boxes are read through app.Ui, so they are accessed on the UI thread.
        /// </summary>
        public CompilerRulesTests(AppFixture app)
        {
            this.app = app;
            ints = app.Main.ProjectHandler.RAMIntCount;
            floats = app.Main.ProjectHandler.FRAMFloatCount;
            (calbedor, logic) = app.Ui(() => (app.Main.CalbedorCodeTextBox.Text, app.Main.LogicCodeTextBox.Text));
        }

        public void Dispose()
        {
            app.Main.ProjectHandler.RAMIntCount = ints;
            app.Main.ProjectHandler.FRAMFloatCount = floats;
            MainForm.ControllerKey = key;
            tables.Dispose();
            app.Ui(() => { app.Main.CalbedorCodeTextBox.Text = calbedor; app.Main.LogicCodeTextBox.Text = logic; });
            CompilerError.ClearErrors();
        }

        /// <summary>
        /// Splitting on '\n' gives one array entry per source line. Errors are cleared first, so
        /// only this compile's errors are seen, and Compile's own result is returned.
        /// </summary>
        private bool Compile(string calbedor, string logic)
        {
            Compiler c = MainForm.Compiler;
            c.CalbedorCode = calbedor.Split('\n');
            c.LogicCode = logic.Split('\n');
            CompilerError.ClearErrors();
            return app.Ui(() => c.Compile());
        }

        /// <summary>
        /// Line -1 is expected for errors tied to no line, such as a missing main or a static
        /// variable reached from start.
        /// </summary>
        [Theory]
        [InlineData(Start, "Отсутствует точка входа цикла программы (функция main)", -1)]
        [InlineData("void start()\n{\n\tstatic int s;\n}\nvoid main()\n{\n}", "Стартовая функция не может содержать статические переменные, блоки и функции с статическими переменными во всём дереве вызовов", -1)]
        [InlineData(Start + "void main()\n{\n\tint a;\n\ta = a + 1;\n}", "Использование знакового и беззнакового типов переменных в одном выражении.", 7)]
        [InlineData(Start + "void main()\n{\n\tint a;\n\ta = 1.5;\n}", "Невозможно записать float в переменную типа Int. (Возможно пропущено преобразование)", 7)]
        [InlineData(Start + "void main()\n{\n\tblocks->TON(1);\n}", "Ошибка имени стандартного блока - TON", 6)]
        [InlineData(Start + "int twice(int x)\n{\n\treturn x;\n}\nvoid main()\n{\n\tfloat f;\n\tf = 1.5;\n\tlogic->twice(f);\n}", "Тип переменной f не совпадает с типом аргумента x.", 12)]
        [InlineData(Start + "void main()\n{\n\tlogic->nope();\n}", "Нет функции с именем nope", 6)]
        [InlineData(Start + "int twice(int x)\n{\n\treturn;\n}\nvoid main()\n{\n\tlogic->twice(1);\n}", "Неудача компиляции строки", 6)]
        public void LogicErrorIsReportedAtItsLine(string logic, string message, int line)
        {
            Assert.False(Compile("", logic));
            // Only the first Error-severity entry is compared; entries of other severities are
            // skipped.
            var first = CompilerError.Errors.First(e => e.Severity == CompilerError.ErrorSeverity.Error);
            Assert.Equal((message, line, CompilerError.ErrorLocation.Logic), (first.Message, first.Line, first.Location));
        }

        /// <summary>
        /// The register check passes 8191 and rejects 8192, as the message in the last case shows.
        /// </summary>
        [Theory]
        [InlineData("#?100=PUMP\n#?101=LEVEL\nPUMP+LEVEL", "Отсутствует оператор присваивания", 3)]
        [InlineData("#?100=PUMP\nPUMP=1\n#*STOP", "Количество открывающих и закрывающих секций условных переходов не равно!", 3)]
        [InlineData("#?100=PUMP\n#*START PUMP=2\n#*STOP", "Ошибка записи условного перехода!", 2)]
        [InlineData("#?100=PUMP\nPUMP=8192", "Номер регистра вне диапазона (8192 > 8191)", 2)]
        public void CalbedorErrorIsReportedAtItsLine(string calbedor, string message, int line)
        {
            // EmptyLogic keeps the logic side valid, so the first error of any severity comes from
            // the Calbedor text.
            Assert.False(Compile(calbedor, CompileTests.EmptyLogic));
            var first = CompilerError.Errors.First();
            Assert.Equal((message, line, CompilerError.ErrorLocation.Calbedor), (first.Message, first.Line, first.Location));
        }

        [Fact]
        public void LogicWithGlobalsStructureFunctionLoopAndConditionCompiles()
        {
            // Two int slots and one FRAM float slot give room for counter, p1.state and the nvm
            // float level.
            app.Main.ProjectHandler.RAMIntCount = 2;
            app.Main.ProjectHandler.FRAMFloatCount = 1;
            string logic = "int counter; # счётчик\nnvm float level;\nstruct Pump {\n\tint state;\n};\nPump p1;\n#define LIMIT 10\n" + Start +
                "int twice(int x)\n{\n\treturn x;\n}\nvoid main()\n{\n\tuint k;\n\tk = 0;\n\twhile (k < LIMIT) {\n\t\tk = k + 1;\n\t}\n" +
                "\tif (counter > (int)LIMIT) {\n\t\tcounter = 0;\n\t} else {\n\t\tcounter = logic->twice(counter);\n\t}\n\tlevel = (float)k;\n\tp1.state = 1;\n}";
            // The assertion message joins all error messages with "|", so a failure shows why the
            // compile failed.
            Assert.True(Compile("", logic), string.Join("|", CompilerError.Errors.Select(e => e.Message)));

            Compiler c = MainForm.Compiler;
            Assert.Equal(new[] { "start", "main", "twice" }, c.Functions.Select(f => f.Name));
            // Globals are rewritten into slots: counter becomes global->int0, p1.state becomes
            // global->int1 and level becomes global->fr_float0. LIMIT is replaced by 10, and local
            // k is left unchanged.
            Assert.Equal(new[] { "\t? (global->int0 > (int)10) {", "\t\tglobal->int0 = 0;", "\t\tglobal->int0 = logic->twice(global->int0);", "\tglobal->fr_float0 = (float)k;", "\tglobal->int1 = 1;" },
                c.LogicCode.Where(l => l.Contains("global->")));
            Assert.Equal(Compiler.GetGlobalVariableAddress(20, 0), c.CallingArguments.Single(a => a.CallingFunction.Name == "twice").Arguments.Single().Address);
            Assert.True(c.Functions[1].Data.Length > 60 && c.Functions[2].Data.Last() == 0xFF);
        }

        [Fact]
        public void BlockCallPassesTheAddressesOfItsRegisterArguments()
        {
            // Adds a temporary block with two int arguments to the shared CBlocks list. The
            // finally block removes it even when an assertion fails.
            var block = new CBlock { Name = "Scale", Id = 7 };
            block.Arguments.Add(new BlockArgument { Name = "in", Type = FunctionVarTypes.Int });
            block.Arguments.Add(new BlockArgument { Name = "out", Type = FunctionVarTypes.Int });
            CBlocks.Blocks.Add(block);
            try
            {
                Assert.True(Compile("", Start + "void main()\n{\n\tblocks->Scale(i2,r3);\n}"), string.Join("|", CompilerError.Errors.Select(e => e.Message)));
                // i2 and r3 are expected as the addresses of Int slot 2 and Float slot 3. Their
                // BitConverter bytes must appear next to each other, in that order, in main's
                // data.
                byte[] addresses = BitConverter.GetBytes(Compiler.GetGlobalVariableAddress(GlobalVarsTypes.Int, 2))
                    .Concat(BitConverter.GetBytes(Compiler.GetGlobalVariableAddress(GlobalVarsTypes.Float, 3))).ToArray();
                Assert.Contains(BitConverter.ToString(addresses), BitConverter.ToString(MainForm.Compiler.Functions.Single(f => f.Name == "main").Data));
            }
            finally
            {
                CBlocks.Blocks.Remove(block);
            }
        }

        [Fact]
        public void OutOfRangeTimerPresetStopsTheImage()
        {
            // Compiles the shared Calbedor program for ETXX first, so Upload_V2 starts from a
            // successful compile.
            CompileTests.Compile(app, Controllers.ETXX, CompileTests.Calbedor, CompileTests.EmptyLogic);
            Assert.True(MainForm.Compiler.Compile_Status);
            // A preset of 70000 is beyond the 0-65535 range. Upload_V2 returns 5, and the single
            // error names the timer preset.
            MainForm.TimersTable.Rows.Add("10", "11", "70000", "");
            CompilerError.ClearErrors();
            Assert.Equal(5, app.Ui(() => MainForm.Compiler.Upload_V2(Controllers.ETXX, 88)));
            Assert.Equal("Уставка таймера вне диапазона 0-65535!  Таймер №", CompilerError.Errors.Single().Message);
        }
    }
}
