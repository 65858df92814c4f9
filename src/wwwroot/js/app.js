// The app's own scripts that its pages call (see README).
// Only the functions that .NET or the markup calls and no page script defines live here, and the
// sidebar's link handler. Each function is set on window (not declared with function/let/const at
// the top level), so a page script that declares the same name itself (Login's setCookie) still
// runs and wins on its page.
(function () {
    // Story images are served by the story host under this path (StoryModel.fileName appended).
    const storyImageBase = 'https://api.shopapp.example/Stories/';

    // Starts Swiper on every element matching selector, or updates the ones already started.
    function initSwipers(selector, options) {
        if (typeof Swiper === 'undefined') return;
        document.querySelectorAll(selector).forEach(function (el) {
            if (el.swiper) el.swiper.update();
            else new Swiper(el, options);
        });
    }

    // Full-screen view of one story: its image, title and link; any click closes it (a click on
    // the link still follows it).
    function openStory(story) {
        const view = document.createElement('div');
        view.className = 'position-fixed top-0 start-0 w-100 h-100 d-flex flex-column align-items-center justify-content-center bg-dark text-white p-3';
        view.style.zIndex = 2000;
        const title = document.createElement('h5');
        title.textContent = (story.fullName || '') + (story.title ? ' - ' + story.title : '');
        const img = document.createElement('img');
        img.src = storyImageBase + encodeURIComponent(story.fileName || '');
        img.alt = story.title || '';
        img.className = 'img-fluid my-3';
        img.style.maxHeight = '70vh';
        view.append(title, img);
        if (story.link) {
            const link = document.createElement('a');
            link.href = story.link;
            link.className = 'btn btn-light';
            link.textContent = story.linkText || story.link;
            view.append(link);
        }
        view.addEventListener('click', function () { view.remove(); });
        document.body.append(view);
    }

    // Home: builds the stories strip (#stories, after Blazor's own "my stories" slide) from the
    // StoryModel list. Called again with a new list, it replaces the slides it built before.
    window.initializeStories = function (stories, tries) {
        const wrapper = document.getElementById('stories');
        if (!wrapper) {
            // Home's first render may still be on its way: try again a few times.
            if ((tries || 0) < 20) setTimeout(function () { window.initializeStories(stories, (tries || 0) + 1); }, 100);
            return;
        }
        wrapper.querySelectorAll('.story-item').forEach(function (el) { el.remove(); });
        (stories || []).forEach(function (story) {
            const slide = document.createElement('div');
            slide.className = 'swiper-slide story-item text-center';
            const button = document.createElement('button');
            button.type = 'button';
            button.className = 'btn p-0';
            const img = document.createElement('img');
            img.src = storyImageBase + encodeURIComponent(story.fileName || '');
            img.alt = story.title || '';
            img.className = 'rounded-circle';
            img.style.cssText = 'width:64px;height:64px;object-fit:cover';
            const name = document.createElement('div');
            name.className = 'small text-truncate';
            name.textContent = story.fullName || story.title || '';
            button.append(img, name);
            button.addEventListener('click', function () { openStory(story); });
            slide.append(button);
            wrapper.append(slide);
        });
        initSwipers('.swiper.myStories', { slidesPerView: 4.5, spaceBetween: 8 });
    };

    // Home: the cards and creators swipers, for Home's sections that hold a .swiper (none today).
    window.initializeSwiperBanner = function () {
        initSwipers('.unSwiper-cards .swiper', { slidesPerView: 1.2, spaceBetween: 12 });
    };
    window.initializeSwiperCreators = function () {
        initSwipers('.unList-creatores .swiper', { slidesPerView: 2.5, spaceBetween: 12 });
    };

    // Home's update notice: a Bootstrap-styled toast (type: info, success, danger, ...) that
    // removes itself after duration milliseconds.
    window.showToast = function (message, type, duration) {
        const toast = document.createElement('div');
        toast.className = 'toast show position-fixed top-0 start-50 translate-middle-x mt-3 text-bg-' + (type || 'info');
        toast.style.zIndex = 11000;
        toast.setAttribute('role', 'status');
        const body = document.createElement('div');
        body.className = 'toast-body';
        body.textContent = message;
        toast.append(body);
        document.body.append(toast);
        setTimeout(function () { toast.remove(); }, duration || 3000);
    };

    // ChatBotAI: scrolls the chat box (by id) to its last message. .NET calls it before the render
    // that adds the newest reply, so it scrolls once more after that render has arrived.
    window.scrollToBottom = function (id) {
        const box = document.getElementById(id);
        if (!box) return;
        box.scrollTop = box.scrollHeight;
        setTimeout(function () { box.scrollTop = box.scrollHeight; }, 100);
    };

    // NavMenu's sidebar is a Bootstrap modal whose links navigate inside the app (no page load
    // takes the modal away), so following one of them closes it.
    document.addEventListener('click', function (e) {
        const link = e.target.closest('#mdllSidebar-connected a[href]');
        if (link && typeof bootstrap !== 'undefined') bootstrap.Modal.getOrCreateInstance(link.closest('.modal')).hide();
    });

    // NavMenu's logout (and any page where Login's own script has not run): sets a cookie for
    // the whole site that expires after exdays days.
    window.setCookie = function (cname, cvalue, exdays) {
        const d = new Date();
        d.setTime(d.getTime() + exdays * 24 * 60 * 60 * 1000);
        document.cookie = cname + '=' + cvalue + ';expires=' + d.toUTCString() + ';path=/';
    };

    // ImageEditor, ExportToPdf, TextToPdf and TextToWord (saveEditedImage) and QrCode
    // (downloadQRCode): .NET calls these by name, and Blazor keeps the first function it called
    // under a name for the rest of the tab's life, while these page scripts set a new one on
    // every visit (with that visit's images and elements). Each name keeps one function that
    // calls the one set last.
    ['saveEditedImage', 'downloadQRCode'].forEach(function (name) {
        let latest;
        const callLatest = function () { return latest.apply(this, arguments); };
        Object.defineProperty(window, name, { get: function () { return latest && callLatest; }, set: function (f) { latest = f; } });
    });
})();
