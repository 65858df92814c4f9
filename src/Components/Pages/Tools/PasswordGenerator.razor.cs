/*
 * Serves a browser-side password generator page by writing three constant strings into the render
 * output as raw markup: the HTML markup, its stylesheet and a script. The C# side has no
 * parameters or state. The script finds the markup's elements by id and class, so ids and
 * placeholder texts in the markup string must change together with the lookups and comparisons in
 * the script string. Generation, slider filling, checkbox locking and clipboard copying all run in
 * the browser. The blocks go out in the order markup, style, script, so the elements come before
 * the script that queries them.
 */
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SynoTia.Components.Pages.Tools
{
    /// <summary>
    /// Routes /PasswordGenerator to this component and renders it inside the FooterHasNoHeader
    /// layout. It derives from AppComponnetBase, so whatever that class adds to the lifecycle
    /// applies here; this class overrides only rendering and initialization. The markup's back link
    /// returns to the root path "/".
    /// </summary>
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/PasswordGenerator")]
    public class PasswordGenerator : AppComponnetBase
    {
        /// <summary>
        /// Page markup holding every element the script reads or changes. The range input's min 4,
        /// max 32 and value 16 bound the password length and feed the slider fill calculation, and
        /// the length label's starting text 16 matches that default. Each checkbox input sits
        /// directly before its checkmark span because the stylesheet draws the tick through the
        /// input:checked + .checkmark sibling rule, so moving the span breaks the visible state.
        /// Uppercase, lowercase and numbers start checked, symbols unchecked. The copy handler
        /// compares the result box's placeholder text word for word to refuse copying before a
        /// password exists.
        /// </summary>
        private const string PageMarkup = """
<div class="glass-password">
    <header class="glass-header">
        <div class="un-title-page go-back">
            <a href="/" class="icon visited glass-back-btn"><i class="ri-arrow-right-line"></i></a>
            <div class="header-title">
                <i class="ri-lock-password-line"></i>
                <h1>تولید کننده پسورد</h1>
            </div>
        </div>
        <div class="header-badge">
            <i class="ri-shield-check-line"></i>
            <span>پسوردهای امن و قدرتمند</span>
        </div>
    </header>

    <div class="glass-container">
        <div class="glass-card">
            <div class="result-section">
                <div class="result-card">
                    <div class="result-header">
                        <span class="result-title">پسورد تولید شده</span>
                        <span class="result-hint-right">برای کپی کلیک کنید</span>
                        <span class="result-hint-left">کپی شد!</span>
                    </div>
                    <div class="result-viewbox" id="result">
                        <i class="ri-lock-line"></i>
                        <span>کلیک کنید تا تولید شود</span>
                    </div>
                    <button class="copy-btn" id="copy-btn"><i class="ri-file-copy-line"></i></button>
                </div>
            </div>

            <div class="length-section">
                <div class="length-header">
                    <i class="ri-ruler-line"></i>
                    <span class="length-title">طول پسورد:</span>
                    <span class="length-value" id="lengthValue">16</span>
                </div>
                <div class="slider-container">
                    <input type="range" id="slider" min="4" max="32" value="16">
                </div>
            </div>

            <div class="settings-section">
                <div class="settings-header">
                    <i class="ri-settings-4-line"></i>
                    <span>تنظیمات پسورد</span>
                </div>
                <div class="settings-options">
                    <label class="setting-item">
                        <input type="checkbox" id="uppercase" checked>
                        <span class="checkmark"></span>
                        <i class="ri-font-size"></i>
                        <span>حروف بزرگ (A-Z)</span>
                    </label>
                    <label class="setting-item">
                        <input type="checkbox" id="lowercase" checked>
                        <span class="checkmark"></span>
                        <i class="ri-font-size-2"></i>
                        <span>حروف کوچک (a-z)</span>
                    </label>
                    <label class="setting-item">
                        <input type="checkbox" id="number" checked>
                        <span class="checkmark"></span>
                        <i class="ri-number-1"></i>
                        <span>اعداد (0-9)</span>
                    </label>
                    <label class="setting-item">
                        <input type="checkbox" id="symbol">
                        <span class="checkmark"></span>
                        <i class="ri-hashtag"></i>
                        <span>نمادها (!@#$%)</span>
                    </label>
                </div>
            </div>

            <button class="generate-btn" id="generate">
                <i class="ri-flashlight-line"></i>
                <span>تولید پسورد</span>
                <i class="ri-arrow-left-line"></i>
            </button>
        </div>
    </div>
</div>

""";

        /// <summary>
        /// Stylesheet whose starting values define the page's state before the first generation.
        /// The copy button has opacity 0 and pointer-events none, so it is invisible and ignores
        /// clicks, and the copied hint sits at translateY(200%) with opacity 0; the script later
        /// overrides both with inline styles. The range track's fixed 50% gradient is only a
        /// default, because applyFill replaces it with an inline background on load. Real
        /// checkboxes are hidden with display none, and the checkmark span is drawn in their place.
        /// Below 480px width the two-column options grid becomes one column.
        /// </summary>
        private const string PageStyle = """
<style>
    * {
        margin: 0;
        padding: 0;
        box-sizing: border-box;
    }

    .glass-password {
        min-height: 100vh;
        background: linear-gradient(145deg, #0f0c29 0%, #302b63 50%, #24243e 100%);
        font-family: 'Vazir', 'Segoe UI', 'Tahoma', sans-serif;
        direction: rtl;
    }

    /* هدر شیشه‌ای */
    .glass-header {
        background: rgba(255, 255, 255, 0.08);
        backdrop-filter: blur(16px);
        -webkit-backdrop-filter: blur(16px);
        border-bottom: 1px solid rgba(255, 255, 255, 0.1);
        padding: 16px 24px;
        display: flex;
        justify-content: space-between;
        align-items: center;
        flex-wrap: wrap;
        gap: 16px;
        position: sticky;
        top: 0;
        z-index: 100;
    }

    .un-title-page {
        display: flex;
        align-items: center;
        gap: 12px;
    }

    .glass-back-btn {
        background: rgba(255, 255, 255, 0.1);
        border-radius: 50%;
        width: 40px;
        height: 40px;
        display: flex;
        align-items: center;
        justify-content: center;
        color: white;
        transition: all 0.2s ease;
        text-decoration: none;
        font-size: 24px;
    }

    .glass-back-btn:hover {
        background: rgba(255, 255, 255, 0.2);
        transform: scale(1.05);
    }

    .header-title {
        display: flex;
        align-items: center;
        gap: 10px;
        color: white;
    }

    .header-title i {
        font-size: 28px;
        color: #4fc3f7;
    }

    .header-title h1 {
        font-size: 20px;
        font-weight: 600;
        margin: 0;
    }

    .header-badge {
        background: linear-gradient(135deg, rgba(79, 195, 247, 0.2), rgba(156, 39, 176, 0.2));
        padding: 8px 16px;
        border-radius: 40px;
        color: #4fc3f7;
        font-size: 13px;
        display: flex;
        align-items: center;
        gap: 8px;
        border: 1px solid rgba(79, 195, 247, 0.3);
    }

    /* کانتینر */
    .glass-container {
        max-width: 600px;
        margin: 0 auto;
        padding: 24px 20px;
    }

    .glass-card {
        background: rgba(255, 255, 255, 0.08);
        backdrop-filter: blur(20px);
        -webkit-backdrop-filter: blur(20px);
        border-radius: 32px;
        border: 1px solid rgba(255, 255, 255, 0.15);
        padding: 32px 28px;
        box-shadow: 0 8px 32px rgba(0, 0, 0, 0.2);
        animation: fadeInUp 0.5s ease-out;
    }

    @keyframes fadeInUp {
        from {
            opacity: 0;
            transform: translateY(30px);
        }
        to {
            opacity: 1;
            transform: translateY(0);
        }
    }

    /* بخش نتیجه */
    .result-section {
        margin-bottom: 28px;
    }

    .result-card {
        position: relative;
        background: rgba(0, 0, 0, 0.3);
        border-radius: 24px;
        padding: 20px;
        border: 1px solid rgba(255, 255, 255, 0.1);
    }

    .result-header {
        display: flex;
        justify-content: space-between;
        align-items: center;
        margin-bottom: 16px;
        padding-bottom: 12px;
        border-bottom: 1px solid rgba(255, 255, 255, 0.1);
    }

    .result-title {
        color: white;
        font-size: 14px;
        font-weight: 600;
    }

    .result-hint-right {
        color: rgba(255, 255, 255, 0.5);
        font-size: 11px;
        transition: all 0.3s ease;
    }

    .result-hint-left {
        color: #4caf50;
        font-size: 11px;
        opacity: 0;
        transform: translateY(200%);
        transition: all 0.3s ease;
    }

    .result-viewbox {
        background: rgba(0, 0, 0, 0.5);
        border-radius: 16px;
        padding: 20px;
        text-align: center;
        font-family: 'Courier New', monospace;
        font-size: 18px;
        font-weight: 600;
        letter-spacing: 1px;
        color: #4fc3f7;
        word-break: break-all;
        min-height: 80px;
        display: flex;
        align-items: center;
        justify-content: center;
        gap: 10px;
    }

    .result-viewbox i {
        font-size: 24px;
        opacity: 0.5;
    }

    .result-viewbox span {
        opacity: 0.5;
    }

    .copy-btn {
        position: absolute;
        bottom: 20px;
        left: 20px;
        background: linear-gradient(135deg, #667eea, #764ba2);
        border: none;
        border-radius: 40px;
        padding: 8px 16px;
        color: white;
        font-size: 14px;
        cursor: pointer;
        transition: all 0.2s ease;
        display: flex;
        align-items: center;
        gap: 8px;
        opacity: 0;
        pointer-events: none;
    }

    .copy-btn:hover {
        transform: scale(1.05);
    }

    /* بخش طول */
    .length-section {
        margin-bottom: 28px;
    }

    .length-header {
        display: flex;
        align-items: center;
        gap: 12px;
        margin-bottom: 16px;
        color: white;
    }

    .length-header i {
        font-size: 18px;
        color: #4fc3f7;
    }

    .length-title {
        font-size: 14px;
        font-weight: 500;
    }

    .length-value {
        background: rgba(79, 195, 247, 0.2);
        padding: 4px 12px;
        border-radius: 20px;
        font-size: 14px;
        font-weight: 600;
        color: #4fc3f7;
    }

    .slider-container {
        padding: 0 4px;
    }

    input[type="range"] {
        width: 100%;
        height: 4px;
        -webkit-appearance: none;
        background: linear-gradient(90deg, #667eea 0%, #667eea 50%, rgba(255, 255, 255, 0.2) 50%);
        border-radius: 2px;
        outline: none;
    }

    input[type="range"]::-webkit-slider-thumb {
        -webkit-appearance: none;
        width: 18px;
        height: 18px;
        background: #4fc3f7;
        border-radius: 50%;
        cursor: pointer;
        transition: transform 0.2s;
        box-shadow: 0 0 10px rgba(79, 195, 247, 0.5);
    }

    input[type="range"]::-webkit-slider-thumb:hover {
        transform: scale(1.2);
    }

    /* بخش تنظیمات */
    .settings-section {
        margin-bottom: 32px;
    }

    .settings-header {
        display: flex;
        align-items: center;
        gap: 10px;
        margin-bottom: 20px;
        padding-bottom: 12px;
        border-bottom: 1px solid rgba(255, 255, 255, 0.1);
        color: white;
        font-size: 14px;
        font-weight: 600;
    }

    .settings-header i {
        font-size: 18px;
        color: #4fc3f7;
    }

    .settings-options {
        display: grid;
        grid-template-columns: repeat(2, 1fr);
        gap: 16px;
    }

    .setting-item {
        display: flex;
        align-items: center;
        gap: 12px;
        padding: 12px;
        background: rgba(255, 255, 255, 0.05);
        border-radius: 16px;
        cursor: pointer;
        transition: all 0.2s ease;
        color: rgba(255, 255, 255, 0.8);
        font-size: 13px;
    }

    .setting-item:hover {
        background: rgba(255, 255, 255, 0.1);
    }

    .setting-item input {
        display: none;
    }

    .setting-item .checkmark {
        width: 20px;
        height: 20px;
        border: 2px solid rgba(255, 255, 255, 0.3);
        border-radius: 6px;
        position: relative;
        transition: all 0.2s ease;
    }

    .setting-item input:checked + .checkmark {
        background: #4fc3f7;
        border-color: #4fc3f7;
    }

    .setting-item input:checked + .checkmark::after {
        content: '✓';
        position: absolute;
        top: 50%;
        left: 50%;
        transform: translate(-50%, -50%);
        color: white;
        font-size: 12px;
    }

    .setting-item i {
        font-size: 16px;
        color: #4fc3f7;
    }

    /* دکمه تولید */
    .generate-btn {
        width: 100%;
        background: linear-gradient(135deg, #667eea, #764ba2);
        border: none;
        border-radius: 40px;
        padding: 14px;
        color: white;
        font-size: 16px;
        font-weight: 600;
        display: flex;
        align-items: center;
        justify-content: center;
        gap: 12px;
        cursor: pointer;
        transition: all 0.2s ease;
    }

    .generate-btn:hover {
        transform: translateY(-2px);
        box-shadow: 0 10px 25px rgba(102, 126, 234, 0.4);
    }

    /* ریسپانسیو */
    @media (max-width: 480px) {
        .glass-card {
            padding: 24px 20px;
        }

        .settings-options {
            grid-template-columns: 1fr;
            gap: 12px;
        }

        .result-viewbox {
            font-size: 14px;
            padding: 16px;
        }

        .setting-item {
            padding: 10px;
        }
    }

    /* بهینه برای لمس */
    .glass-back-btn, .copy-btn, .generate-btn, .setting-item {
        -webkit-tap-highlight-color: transparent;
    }
</style>

""";

        /// <summary>
        /// Script whose randomness comes from secureMathRandom: a crypto Uint32 divided by 2^32
        /// gives a value from 0 up to but not including 1, which each picker scales and offsets, as
        /// floor(r*26)+97 for a-z. generatePassword returns the warning text when nothing is
        /// checked. Otherwise each of length passes appends one character per checked type, in the
        /// order lower, upper, number, symbol; it then keeps the first length characters and
        /// reorders them with a random sort comparator. With length 5 and lower plus number, the
        /// ten built characters alternate letter and digit, leaving three letters and two digits.
        /// Since length is at least 4 and there are at most four types, every checked type appears.
        /// </summary>
        private const string PageScript = """
<script>
    {
        console.clear();

        const sliderProps = {
            fill: "#667eea",
            background: "rgba(255, 255, 255, 0.2)",
        };

        const slider = document.querySelector(".slider-container");
        const sliderValue = document.querySelector(".length-value");
        const sliderInput = document.getElementById("slider");

        sliderInput.addEventListener("input", event => {
            sliderValue.innerText = event.target.value;
            applyFill(event.target);
        });

        function applyFill(slider) {
            const percentage = (100 * (slider.value - slider.min)) / (slider.max - slider.min);
            const bg = `linear-gradient(90deg, ${sliderProps.fill} ${percentage}%, ${sliderProps.background} ${percentage + 0.1}%)`;
            slider.style.background = bg;
            sliderValue.setAttribute("data-length", slider.value);
        }
        applyFill(sliderInput);

        const randomFunc = {
            lower: getRandomLower,
            upper: getRandomUpper,
            number: getRandomNumber,
            symbol: getRandomSymbol,
        };

        function secureMathRandom() {
            return window.crypto.getRandomValues(new Uint32Array(1))[0] / Math.pow(2, 32);
        }

        function getRandomLower() {
            return String.fromCharCode(Math.floor(secureMathRandom() * 26) + 97);
        }
        function getRandomUpper() {
            return String.fromCharCode(Math.floor(secureMathRandom() * 26) + 65);
        }
        function getRandomNumber() {
            return String.fromCharCode(Math.floor(secureMathRandom() * 10) + 48);
        }
        function getRandomSymbol() {
            const symbols = '!@#$%^&*()_+{}":?><;.,';
            return symbols[Math.floor(secureMathRandom() * symbols.length)];
        }

        const resultEl = document.getElementById("result");
        const lengthEl = document.getElementById("slider");
        const uppercaseEl = document.getElementById("uppercase");
        const lowercaseEl = document.getElementById("lowercase");
        const numberEl = document.getElementById("number");
        const symbolEl = document.getElementById("symbol");
        const generateBtn = document.getElementById("generate");
        const copyBtn = document.getElementById("copy-btn");
        const resultContainer = document.querySelector(".result-card");
        const copyInfo = document.querySelector(".result-hint-right");
        const copiedInfo = document.querySelector(".result-hint-left");

        let generatedPassword = false;

        generateBtn.addEventListener("click", () => {
            const length = +lengthEl.value;
            const hasLower = lowercaseEl.checked;
            const hasUpper = uppercaseEl.checked;
            const hasNumber = numberEl.checked;
            const hasSymbol = symbolEl.checked;

            generatedPassword = true;
            const password = generatePassword(length, hasLower, hasUpper, hasNumber, hasSymbol);

            resultEl.innerHTML = `<i class="ri-check-line"></i><span></span>`;
            resultEl.querySelector('span').textContent = password;

            copyInfo.style.transform = "translateY(0%)";
            copyInfo.style.opacity = "0.75";
            copiedInfo.style.transform = "translateY(200%)";
            copiedInfo.style.opacity = "0";

            copyBtn.style.opacity = '1';
            copyBtn.style.pointerEvents = 'all';
        });

        function generatePassword(length, lower, upper, number, symbol) {
            let generatedPassword = "";
            const typesCount = lower + upper + number + symbol;
            const typesArr = [{ lower }, { upper }, { number }, { symbol }].filter(item => Object.values(item)[0]);

            if (typesCount === 0) {
                return "حداقل یک گزینه را انتخاب کنید";
            }

            for (let i = 0; i < length; i++) {
                typesArr.forEach(type => {
                    const funcName = Object.keys(type)[0];
                    generatedPassword += randomFunc[funcName]();
                });
            }

            return generatedPassword.slice(0, length).split('').sort(() => secureMathRandom() - 0.5).join('');
        }

        function disableOnlyCheckbox() {
            let totalChecked = [uppercaseEl, lowercaseEl, numberEl, symbolEl].filter(el => el.checked);
            totalChecked.forEach(el => {
                if (totalChecked.length == 1) {
                    el.disabled = true;
                } else {
                    el.disabled = false;
                }
            });
        }

        [uppercaseEl, lowercaseEl, numberEl, symbolEl].forEach(el => {
            el.addEventListener('click', () => {
                disableOnlyCheckbox();
            });
        });

        copyBtn.addEventListener("click", () => {
            const password = resultEl.querySelector('span')?.innerText;
            if (!password || password == "کلیک کنید تا تولید شود" || password == "حداقل یک گزینه را انتخاب کنید") {
                return;
            }

            navigator.clipboard.writeText(password).then(() => {
                copyInfo.style.transform = "translateY(200%)";
                copyInfo.style.opacity = "0";
                copiedInfo.style.transform = "translateY(0%)";
                copiedInfo.style.opacity = "0.75";

                setTimeout(() => {
                    copiedInfo.style.transform = "translateY(200%)";
                    copiedInfo.style.opacity = "0";
                    copyInfo.style.transform = "translateY(0%)";
                    copyInfo.style.opacity = "0.75";
                }, 2000);
            });
        });

        // مقدار اولیه
        sliderValue.innerText = "16";
    }
</script>
""";

        /// <summary>
        /// Builds the output directly in code as three markup frames with fixed sequence numbers 0,
        /// 1 and 2. Sequence numbers must stay constant per call site for the renderer's diff to
        /// match frames across renders. The strings are constants too, so every later render
        /// produces the same frames as the first and nothing is updated. A new frame needs its own
        /// unused number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Markup goes first so that elements with ids such as slider, generate, result and
            // copy-btn precede the script, which looks them up once when it runs. applyFill reads
            // the range's min and max back from this markup. For value 16 it computes
            // 100*(16-4)/(32-4), about 42.86%, painted in the fill colour, with the lighter colour
            // starting 0.1% later for a hard edge.
            builder.AddMarkupContent(0, PageMarkup);
            // The style element is emitted as ordinary markup, so its rules are not scoped to this
            // component. The universal selector that resets margin and padding, and the
            // input[type="range"] rules, apply to the whole document while this output is present.
            // The root class sets direction rtl and a dark gradient at least one viewport high.
            builder.AddMarkupContent(1, PageStyle);
            // The script's event wiring: moving the slider updates the length label and the track
            // fill. Generate reads the slider and checkboxes and writes the password through
            // textContent, so symbols such as < and > appear as text rather than markup; it also
            // resets the hints and reveals the copy button. After each checkbox click, if exactly
            // one box remains checked it is disabled so the last type cannot be cleared; otherwise
            // the checked boxes are enabled again. Copy ignores the placeholder and warning texts
            // and writes to the clipboard. Once the write succeeds, it shows the copied hint for
            // 2000 ms before swapping the hints back.
            builder.AddMarkupContent(2, PageScript);
        }

        /// <summary>
        /// Only awaits the base class's initialization and adds nothing of its own. The page
        /// fetches no data and sets no fields before the first render, because all of its behaviour
        /// lives in the constant strings. Work added here after the await runs once the base
        /// initialization has finished.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
    }
}
